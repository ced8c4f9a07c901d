/*
 * Checks content fetched from the content server that App starts and reaches through HttpClient's
 * proxy: main-screen banners, store rows, introductions, playing, downloading and scrolling. Store
 * opens the network view and runs frames until one id from each of several rows has arrived. Most
 * tests start from an empty folder, and the download test from the sample, so that local records
 * exist.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ServerTests
{
	static App Store(string folder = null)
	{
		App app = new App(folder);
		app.Run("look PlaneNetwork", "tap");
		// The catalogue loads over HTTP in the background; WaitFor does not fail when its 120
		// frames run out, so the assertions that follow catch a catalogue that never came.
		app.WaitFor(() => App.Item("p6002") != null && App.Item("gi8003") != null && App.Item("mi9102") != null && App.Item("v5003") != null);
		return app;
	}

	[Fact]
	public void BannersAndNetworkMainItemsComeFromTheCatalogue()
	{
		App app = new App();
		// The wait lasts until the banner texture's name starts with http, the url WWW names a
		// texture after once the image has loaded.
		app.WaitFor(() => App.Find("g7003") != null && App.Texture("gi8001").StartsWith("http"));
		Assert.Equal("http://media-old.example/files/banner0.png", App.Texture("gi8001"));
		Assert.Equal("Castle Ques...", App.Text("g7001/g7001"));
		Assert.NotNull(App.Find("g7002"));
		app.Run("look ArrowRight", "tap");
		Assert.Null(App.Find("gi8001"));
		Assert.Equal("g7002", App.Find("GUI/g7002").name);
		app.Run("look ArrowLeft", "tap", "tap");
		Assert.NotNull(App.Find("gi8003"));
	}

	[Fact]
	public void EachStoreRowHoldsItsCatalogueEntries()
	{
		App app = Store();
		// Opening the store sends a statistic that the server appends to StatsLog with these u3
		// and u4 fields.
		Assert.Contains("u3=3D_ViewAll u4=android", File.ReadAllText(App.StatsLog));
		string[][] rows = {
			new[] { "game", "gi8001", "gi8002", "gi8003" }, new[] { "video", "v5001", "v5002", "v5003" },
			new[] { "global", "mi9001", "mi9002" }, new[] { "normal", "mi9101", "mi9102" }, new[] { "picture", "p6001", "p6002" } };
		foreach (string[] row in rows)
		{
			for (int i = 1; i < row.Length; i++)
				Assert.Equal(row[0], App.Item(row[i]).get_type());
		}
		Assert.Null(App.Item("gi8004"));
		// gi8004 is not in the catalogue, and g7001 is a main-screen entry, not a store item.
		Assert.Null(App.Item("g7001"));
		app.WaitFor(() => App.Item("gi8001").get_texture() != null);
		// The tile picture arrives after the rows, so frames run until it is set; its width comes
		// from the downloaded image.
		Assert.Equal(32, App.Item("gi8001").get_texture().width);
	}

	[Theory]
	[InlineData("gi8001", 1, "Fly a starfighter")]
	[InlineData("v5001", 2, "family of whales")]
	[InlineData("mi9001", 3, "Glide over the Alps")]
	public void ATilesFirstTapShowsItsIntroduction(string id, int taps, string introduction)
	{
		// A game tile needs one tap before its introduction shows, a video two and a global item
		// three.
		App app = Store();
		app.Run("look " + id);
		for (int i = 0; i < taps; i++)
			app.Run("tap");
		// Gazing at the card to come, not at the tile, which would tap itself again.
		app.Run("look Introduction");
		app.WaitFor(() => App.Find("IntroductionText") != null);
		Assert.Contains(introduction, App.Text("IntroductionText"));
		Assert.True(App.Item(id).get_selected());
	}

	[Fact]
	public void AServerPictureOpensAtItsSizeAfterItsBufferingText()
	{
		App app = Store();
		app.Run("look p6001", "tap", "tap", "tap", "tap", "tap", "tap");
		bool buffering = false;
		app.WaitFor(() =>
		{
			// The buffering text shows only while the picture loads, so each frame's check is
			// OR-ed in and it must have been seen at least once.
			buffering |= App.Text("PlaneBuffering") == "正在加载图片...";
			return App.Find("PlaneNormal") != null;
		});
		Assert.True(buffering);
		Assert.Equal("", App.Text("PlaneBuffering"));
		Assert.Equal("http://media-old.example/files/p6001-play.png", App.Texture("PlaneNormal"));
		Assert.Equal(1.44f, App.Find("PlaneNormal").transform.localScale.x, 3);
	}

	[Theory]
	[InlineData("gi8003", 2, "MessageFront", "未购买")]
	[InlineData("v5001", 3, "PlaneLeft", "v5001-play.mp4")]
	[InlineData("mi9001", 4, "SpherePanorama", "mi9001-play.mp4")]
	[InlineData("mi9101", 5, "PlaneNormal", "mi9101-play.mp4")]
	public void UsingServerContentPlaysItInItsLevelUnlessUnbought(string id, int taps, string shown, string expected)
	{
		App app = Store();
		app.Run("look " + id);
		for (int i = 0; i < taps; i++)
			app.Run("tap");
		app.WaitFor(() => App.Find(shown) != null);
		TextMesh text = App.Find(shown).GetComponent<TextMesh>();
		Assert.Contains(expected, text != null ? text.text : App.Texture(shown));
	}

	[Fact]
	public void ANewGameStartsDownloadingAndItsProgressReachesItsTile()
	{
		App app = Store(App.Sample());
		app.Run("look gi8001", "tap", "tap");
		Assert.Equal("DOWNLOADING", new AndroidFun().getVrContent("gi8001").downloadState);
		// A statistic is sent without waiting for its answer, so it reaches the log a little later.
		app.WaitFor(() => File.Exists(App.StatsLog) && File.ReadAllText(App.StatsLog).Contains("u3=3D_AllDownload u4=gi8001"));
		Assert.Contains("u3=3D_AllDownload u4=gi8001", File.ReadAllText(App.StatsLog));
		app.Run("wait 30");
		VrContent moon = new AndroidFun().getVrContent("gi8002");
		Transform fore = App.Find("gi8002Fore").transform;
		// The expected scale is the downloaded share as a percentage scaled back to 0..1; for
		// example 450 of 1000 bytes gives 45 and so 0.45, compared to two decimals.
		Assert.Equal(moon.downloadedFilesize * 100 / moon.filesize / 100f, fore.localScale.x, 2);
		Assert.True(fore.localScale.x > 0.4f);
		Assert.True(fore.GetComponent<Renderer>().material.color.a > 0);
	}

	[Fact]
	public void StoreRowsLightUpScrollAndSwitch()
	{
		App app = Store();
		app.Run("look gi8001");
		// Gazing at a tile lights its plane, with a red of 0.8.
		Assert.Equal(0.8f, App.Find("game_dorrivik_plane").GetComponent<Renderer>().material.color.r, 2);
		float x = App.Item("gi8001").get_x();
		// Four frames on PlaneMoveRight shift the row by 1.0 on x, and a horizontal drag of 1.5
		// adds 1.5 more, reaching x + 2.5.
		app.Run("look PlaneMoveRight", "wait 4");
		Assert.Equal(x + 1.0f, App.Item("gi8001").get_x(), 2);
		app.Run("look gi8003", "drag 1.5 0");
		Assert.Equal(x + 2.5f, App.Item("gi8001").get_x(), 2);
		// OnTouchUp makes the row holding v5001 current; tapping mi9001 makes its own row current.
		app.Run("send CardboardHead OnTouchUp");
		Assert.NotNull(Tools.GetHomeScript().FindCurrentList().find_item("v5001"));
		app.Run("look mi9001", "tap");
		Assert.NotNull(Tools.GetHomeScript().FindCurrentList().find_item("mi9001"));
	}
}
