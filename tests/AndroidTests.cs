/*
 * Drives the whole app through App on a copied sample folder or an empty one, feeding gaze, tap,
 * wait, back, pause and messages sent to CardboardHead, then checks the view type, items and
 * on-screen texts. Home.m_view_type and PlayerLoop values are static, so each assertion reads
 * whatever the latest App left, and App's assembly attribute keeps these tests from running in
 * parallel. Several tests start a second App on the same folder after a quit to check that what
 * the first start saved is read back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AndroidTests
{
	[Fact]
	public void MyContentShowsTheDownloadedRecordsInTheirRows()
	{
		App app = new App(App.Sample());
		app.Run("look PlaneLocal", "tap");
		Assert.Equal(Home.VIEW_TYPE.VtLocal, Home.m_view_type);
		Assert.Equal("game", App.Item("g100").get_type());
		Assert.Equal("game", App.Item("vi102").get_type());
		Assert.Equal("video", App.Item("v201").get_type());
		Assert.Equal("picture", App.Item("p301").get_type());
		// v5002 is reported as DOWNLOADING by another test in this file, and neither it nor gi8002
		// is in this list.
		Assert.Null(App.Item("gi8002"));
		Assert.Null(App.Item("v5002"));
	}

	[Fact]
	public void AnAlbumOpensAndOneOfItsPicturesOpens()
	{
		App app = new App(App.Sample());
		string picture = Path.Combine(app.Folder, "media", "Travel", "harbour.png");
		// The two frames let the album list build before the gaze goes to the "Travel (3)" row;
		// the last look aims at the picture's full path, which is its item id.
		app.Run("look PlaneAlbum", "tap", "wait 2", "look Travel (3)", "tap", "look " + picture);
		Assert.Equal(Home.VIEW_TYPE.VtAlbumItem, Home.m_view_type);
		Assert.Equal("相册>Travel (3)>harbour.png", App.Text("AlbumText"));
		Assert.Equal(1, App.Item(Path.Combine(app.Folder, "media", "Travel", "trip.mp4")).get_album_type());
		app.Run("tap", "tap", "wait 2");
		GameObject screen = App.Find("PlaneNormal");
		Assert.Equal("file://" + picture, screen.GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal(1.2f, screen.transform.localScale.x, 3);
		Assert.Equal(0.9f, screen.transform.localScale.z, 3);
	}

	[Fact]
	public void TheShareGoesIntoAFolderAndBackUp()
	{
		App app = new App(App.Sample());
		app.Run("look PlaneShare", "tap", "look Movies", "tap", "tap");
		Assert.NotNull(App.Item("holiday.mp4"));
		Assert.Equal("局域网>smb://HOMEPC/Movies", App.Text("ShareText"));
		app.Run("look holiday.mp4", "tap", "tap", "wait 2");
		Assert.Equal("http://localhost:8089/smb/HOMEPC/Movies/holiday.mp4", App.Texture("PlaneNormal"));
		// A bare look gazes at nothing, so the two backs leave the player and then the folder,
		// returning to the share root.
		app.Run("look", "back", "back");
		Assert.NotNull(App.Item("notes.txt"));
		Assert.Equal("局域网>smb://HOMEPC", App.Text("ShareText"));
		app.Run("back");
		Assert.Equal(Home.VIEW_TYPE.VtMain, Home.m_view_type);
	}

	[Fact]
	public void AnEmptyShareGivesItsMessage()
	{
		// A fresh empty folder has no share entries, so the view stays on main and a message
		// appears; back then closes the message instead of quitting.
		App app = new App();
		app.Run("look PlaneShare", "tap");
		Assert.Equal(Home.VIEW_TYPE.VtMain, Home.m_view_type);
		Assert.Contains("局域网电脑", App.Text("MessageFront"));
		app.Run("back");
		Assert.Null(App.Find("MessageFront"));
		Assert.False(PlayerLoop.hasQuit);
	}

	[Fact]
	public void WhatForceExitSavesComesBackOnTheNextStart()
	{
		App app = new App(App.Sample());
		// The head is turned 20 degrees on y and recentred by a tap in the camera setting; the
		// next start must give Head the inverse of that turn.
		app.Run("look PlaneRotateLock", "tap", "turn 0 20 0", "look", "tap", "look PlaneRotateLock", "tap");
		// OnTouchUp moves the local list so v200 is current, and ForceExit g101 quits and leaves
		// g101 first in getAllVrContent(1) for the next start.
		app.Run("look PlaneLocal", "tap", "send CardboardHead OnTouchUp", "send CardboardHead ForceExit g101");
		Assert.True(PlayerLoop.hasQuit);

		new App(app.Folder);
		Assert.Equal(Home.VIEW_TYPE.VtLocal, Home.m_view_type);
		Assert.NotNull(Tools.GetHomeScript().FindCurrentList().find_item("v200"));
		Assert.Equal(Quaternion.Euler(0, -20, 0).ToString(), App.Find("Head").transform.rotation.ToString());
		Assert.Equal("g101", new AndroidFun().getAllVrContent(1)[0].contentId);
	}

	[Fact]
	public void BackOnTheMainScreenQuits()
	{
		App app = new App();
		app.Run("back");
		Assert.True(PlayerLoop.hasQuit);
	}

	[Theory]
	[InlineData("2;g101", "MessageFront", "已下载但未安装")]
	[InlineData("2;vi102", "MessageFront", "GearVR")]
	[InlineData("2;gi8002", "MessageFront", "正在下载中")]
	[InlineData("2;p301", "PlaneTop", "forest.png")]
	[InlineData("2;v200", "PlaneLeft", "ocean.mp4")]
	[InlineData("3;mi9002", "SpherePanoramaLeft", "mi9002-play.mp4")]
	[InlineData("3;p6002", "SpherePanorama", "p6002-play.png")]
	[InlineData("3;mi9999", "MessageFront", "已失效")]
	[InlineData("1;http://content-new.example/files/mi9101-play.mp4;2", "SpherePanorama", "mi9101-play.mp4")]
	[InlineData("1;https://content-new.example/files/mi9101-play.mp4;0", "PlaneBuffering", "正在缓冲")]
	public void APlayRequestLeftByTheAndroidSideIsCarriedOutOnStart(string request, string shown, string expected)
	{
		// Each request goes into remote_prefs.json as the play field before the start; forms 2 and
		// 3 carry an id, form 1 a URL and a trailing number.
		string folder = App.Sample();
		File.WriteAllText(Path.Combine(folder, "remote_prefs.json"), "{\"play\":\"" + request + "\"}");
		App app = new App(folder);
		// Playing is asynchronous, so frames run until the expected object exists or 120 frames
		// pass.
		app.WaitFor(() => App.Find(shown) != null);
		GameObject obj = App.Find(shown);
		TextMesh text = obj.GetComponent<TextMesh>();
		// The check reads the object's TextMesh when it has one and its texture name otherwise.
		Assert.Contains(expected, text != null ? text.text : obj.GetComponent<Renderer>().material.mainTexture.name);
	}

	[Fact]
	public void ADownloadedGameIsLaunchedAndAFailedDownloadRestarts()
	{
		string folder = App.Sample();
		File.WriteAllText(Path.Combine(folder, "remote_prefs.json"), "{\"play\":\"2;v5002\"}");
		App app = new App(folder);
		Assert.Equal("DOWNLOADING", new AndroidFun().getVrContent("v5002").downloadState);
		// The game launch shows up only as console text, so Console.Out is captured for the run
		// and restored in finally even if a command throws.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			app.Run("look PlaneLocal", "tap", "look g100", "tap", "tap");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("launch com.example.spacerace", output.ToString());
		Assert.NotNull(App.Find("PlaneBlack"));
	}

	[Fact]
	public void MessagesFromTheAndroidSideReachHome()
	{
		App app = new App(App.Sample());
		// SetText's text lands right after the % of the status line, as the EndsWith check shows.
		app.Run("send CardboardHead SetText [wifi]", "send CardboardHead ShowMessageBox hello there", "send CardboardHead SetSubtitle line one");
		Assert.EndsWith("%[wifi]", App.Text("PlaneText"));
		Assert.Equal("hello there", App.Text("MessageFront"));
		Assert.Equal("line one", App.Text("PlaneSubtitleSphere"));
		app.Run("send CardboardHead HideSubtitle", "send CardboardHead SetLoadingText 40%");
		Assert.Equal("", App.Text("PlaneSubtitleSphere"));
		Assert.Equal("加载中(40%)...", Array.Find(PlayerLoop.objects, o => o.name == "PlaneLoading").GetComponent<TextMesh>().text);
		// OnTouchUp makes the row holding v200 current and OnTouchDown goes back to the row
		// holding g100.
		app.Run("tap", "look PlaneLocal", "tap", "send CardboardHead OnTouchUp");
		Assert.NotNull(Tools.GetHomeScript().FindCurrentList().find_item("v200"));
		app.Run("send CardboardHead OnTouchDown");
		Assert.NotNull(Tools.GetHomeScript().FindCurrentList().find_item("g100"));
	}

	[Fact]
	public void AlbumItemsScrollWithTheArrowsAndDrags()
	{
		App app = new App(App.Sample());
		app.Run("look PlaneAlbum", "tap", "look Garden (30)", "tap");
		string first = Path.Combine(app.Folder, "media", "Garden", "flower01.png");
		float z = App.Item(first).get_z();
		// A selected picture dragged out of view and back comes back unselected and lowered.
		float y = App.Item(first).get_y();
		app.Run("look " + first, "tap", "look", "drag 0 3");
		Assert.Null(App.Item(first).get_plane_object());
		app.Run("drag 0 -3");
		Assert.False(App.Item(first).get_selected());
		Assert.Equal(y, App.Item(first).get_y(), 2);
		// Four frames on the down arrow move the item from z to z - 1.0; the up arrow brings it to
		// z - 0.8, and a vertical drag of 1.5 then lowers it to z - 1.3.
		app.Run("look AlbumMoveDown", "wait 4");
		Assert.Equal(z - 1.0f, App.Item(first).get_z(), 2);
		app.Run("look AlbumMoveUp");
		Assert.Equal(z - 0.8f, App.Item(first).get_z(), 2);
		app.Run("look", "drag 0 1.5");
		Assert.Equal(z - 1.3f, App.Item(first).get_z(), 2);
	}

	[Fact]
	public void LeavingTheAppWhileAPictureIsOpenSavesAndExits()
	{
		App app = new App(App.Sample());
		// After the taps PlaneNormal shows p300; pause saves and quits, and the next start returns
		// to the local list at p300 without reopening the picture.
		app.Run("look PlaneLocal", "tap", "look p300", "tap", "tap", "tap", "tap", "tap", "tap");
		Assert.NotNull(App.Find("PlaneNormal"));
		app.Run("pause");
		Assert.True(PlayerLoop.hasQuit);

		new App(app.Folder);
		Assert.Equal(Home.VIEW_TYPE.VtLocal, Home.m_view_type);
		Assert.NotNull(Tools.GetHomeScript().FindCurrentList().find_item("p300"));
		Assert.Null(App.Find("PlaneNormal"));
	}
}
