/*
 * Opens local media from the sample folder through the same gaze-and-tap commands and checks the
 * player bar: play and pause, seeking, screen distance, light, the next item, playing modes,
 * aspect ratios and volume. PlayLocalVideo is the shared entry, ending with the bar shown after
 * five frames. Two tests start a second App on the same folder to see what is kept from one start
 * to the next.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Opens "Ocean Dive" (level 1: left and right) from my content, with the player bar shown.
	/// </summary>
	static App PlayLocalVideo(string folder = null)
	{
		App app = new App(folder ?? App.Sample());
		app.Run("look PlaneLocal", "tap", "look v200", "tap", "tap", "tap");
		// The video surfaces appear asynchronously, so frames run until PlaneLeft exists or 120
		// frames pass.
		app.WaitFor(() => App.Find("PlaneLeft") != null);
		app.Run("look PlayBarButton", "tap", "wait 5");
		return app;
	}

	static float Width(string name)
	{
		return App.Find(name).transform.localScale.x;
	}

	[Fact]
	public void AVideoOpensPausesAndSeeksToTheTappedPoint()
	{
		App app = PlayLocalVideo();
		Assert.NotNull(App.Find("PlaneRight"));
		Assert.Equal("0:01:00", App.Text("PlayerTextRight"));
		app.Run("look PlayPause", "tap");
		Assert.Equal("Play", App.Texture("PlayPause"));
		// The look carries a point on the progress bar; seeking to 0:00:45 of the 0:01:00 length
		// gives the foreground a width of 45/60 = 0.75.
		app.Run("look PlayerProgress 0.45 4.36 1.6", "tap", "wait 10");
		Assert.Equal("0:00:45", App.Text("PlayerTextLeft"));
		Assert.Equal(0.75f, Width("PlayerProgressFore"), 2);
		// Sixty-five frames of play move the clock on by one second only.
		app.Run("look PlayPause", "tap", "wait 65");
		Assert.Equal("0:00:46", App.Text("PlayerTextLeft"));
		app.Run("look PlaneLeft", "tap");
		Assert.Null(App.Find("PlayerBar"));
		app.Run("back");
		Assert.Null(App.Find("PlaneLeft"));
		Assert.Equal(Home.VIEW_TYPE.VtLocal, Home.m_view_type);
		Assert.NotNull(App.Find("v200"));
	}

	[Fact]
	public void TheBarsButtonsMoveTheScreenTurnTheLightAndStepToTheNextItem()
	{
		App app = PlayLocalVideo();
		app.Run("look MoveFar", "tap", "tap", "look MoveNear", "tap");
		Assert.Equal(11.3f, App.Find("Movie").transform.localPosition.z, 3);
		app.Run("look LightButton", "tap");
		Assert.Equal(CameraClearFlags.SolidColor, App.Find("CardboardHead/Camera").GetComponent<Camera>().clearFlags);
		Assert.Null(App.Find("Ground"));
		// On the first item the previous button shows its disabled texture; after Next it shows
		// the normal one and the rebuilt bar has no MoveNear.
		Assert.Equal("prev_disable", App.Texture("PrevButton"));
		app.Run("look NextButton", "tap");
		app.WaitFor(() => App.Find("SpherePanorama") != null);
		Assert.Equal("file://" + Path.Combine(app.Folder, "videos", "city.mp4"), App.Texture("SpherePanorama"));
		Assert.Equal("prev", App.Texture("PrevButton"));
		Assert.Null(App.Find("MoveNear"));
	}

	[Fact]
	public void AModeButtonSwitchesTheSurfaces()
	{
		App app = PlayLocalVideo();
		app.Run("look PlayMode3", "tap");
		Assert.NotNull(App.Find("SphereHalfLeft"));
		Assert.NotNull(App.Find("BlackHalfSphere"));
		Assert.Null(App.Find("PlaneLeft"));
		Assert.Null(App.Find("AspectRatio0"));
		Assert.Equal("mode_selected", App.Texture("PlayMode3"));
		app.Run("look", "tap");
		Assert.Null(App.Find("PlayerBar"));
	}

	[Fact]
	public void AnAspectRatioResizesTheScreenFromTheMediasSize()
	{
		App app = PlayLocalVideo();
		Assert.Equal(1.92f, Width("PlaneLeft"), 3);
		app.Run("look AspectRatio1", "tap");
		Assert.Equal(1.08f, Width("PlaneLeft"), 3);
		app.Run("look AspectRatio4", "tap");
		Assert.Equal(1.92f, Width("PlaneLeft"), 3);
		Assert.Equal(0.823f, App.Find("PlaneLeft").transform.localScale.z, 3);
		Assert.Equal("ratio_selected", App.Texture("AspectRatio4"));
	}

	[Fact]
	public void TheVolumeSetInOneStartIsThereInTheNext()
	{
		App app = PlayLocalVideo();
		Assert.Equal("70", App.Text("VolumeText"));
		// The expected 77 equals 70 + 9 - 2, the frames spent on each button, and the bare look
		// stops the change before the text is read.
		app.Run("look VolumeUp", "wait 9", "look VolumeDown", "wait 2", "look");
		Assert.Equal("77", App.Text("VolumeText"));
		PlayLocalVideo(app.Folder);
		Assert.Equal("77", App.Text("VolumeText"));
	}

	[Fact]
	public void ExitAndPlayInNewProcessReplaysTheVideoInTheSameMode()
	{
		App app = PlayLocalVideo();
		string video = Path.Combine(app.Folder, "videos", "ocean.mp4");
		// The mode chosen before ExitAndPlayInNewProcess is kept with the path, so the next start
		// plays the same file on SpherePanoramaLeft and SpherePanoramaRight.
		app.Run("look PlayMode5", "tap", "send CardboardHead ExitAndPlayInNewProcess " + video);
		Assert.True(PlayerLoop.hasQuit);
		new App(app.Folder).WaitFor(() => App.Find("SpherePanoramaLeft") != null);
		Assert.Equal("file://" + video, App.Texture("SpherePanoramaRight"));
	}

	[Fact]
	public void ThePlayerBarOverAPictureTimesItAtZero()
	{
		App app = new App(App.Sample());
		app.Run("look PlaneLocal", "tap", "look p300", "tap", "tap", "tap", "tap", "tap", "tap", "look PlayBarButton", "tap", "wait 5");
		Assert.NotNull(App.Find("PlayerBar"));
		// A picture has no length, so the right-hand time reads 0:00:00.
		Assert.Equal("0:00:00", Array.Find(PlayerLoop.objects, o => o.name == "PlayerTextRight").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheClockPadsTheMinutes()
	{
		App app = new App();
		// The time is taken before and after the command so that a minute rolling over in between
		// still matches one of them.
		string before = DateTime.Now.ToString("H:mm");
		app.Run("send CardboardHead SetText !");
		string after = DateTime.Now.ToString("H:mm");
		Assert.Matches(" - (" + before + "|" + after + ") ", App.Text("PlaneText"));
	}
}
