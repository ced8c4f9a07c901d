/*
 * Checks the first frames of a fresh start on an empty folder: the main screen tiles and status
 * text, the gaze pointer that taps by itself, and head recentring in the camera setting.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void HomeStartsOnTheMainScreen()
	{
		new App();
		foreach (string name in new[] { "PlaneNetwork", "PlaneLocal", "PlaneAlbum", "PlaneShare" })
			Assert.NotNull(App.Find(name));
		Assert.Matches(@" - \d+:\d+ .* 0%$", App.Text("PlaneText"));
		Assert.Equal(Home.VIEW_TYPE.VtMain, Home.m_view_type);
	}

	[Fact]
	public void GazeRestingFiftyFramesTapsByItself()
	{
		App app = new App();
		app.Run("look PlaneNetwork", "wait 20");
		Assert.Equal("Pointers/2", App.Texture("PlanePointer"));
		// After 45 frames of gaze the pointer is at Pointers/7 and the view is still main; by 55
		// frames the tap has opened the network view.
		app.Run("wait 25");
		Assert.Equal("Pointers/7", App.Texture("PlanePointer"));
		Assert.Equal(Home.VIEW_TYPE.VtMain, Home.m_view_type);
		app.Run("wait 10");
		Assert.Equal(Home.VIEW_TYPE.VtNetwork, Home.m_view_type);
		Assert.Null(App.Find("PlaneNetwork"));
		Assert.NotNull(App.Find("PlaneTitleNetwork"));
	}

	[Fact]
	public void TapInCameraSettingRecentresTheHead()
	{
		App app = new App();
		app.Run("look PlaneRotateLock", "tap", "turn 10 30 0", "look", "tap");
		// Recentring sets Head to the inverse of the turn, so the head turn and Head together give
		// no rotation.
		Quaternion expected = Quaternion.Inverse(Quaternion.Euler(10, 30, 0));
		Quaternion head = App.Find("Head").transform.rotation;
		Assert.Equal(expected.ToString(), head.ToString());
		Assert.Equal("RotateUnlock", App.Texture("PlaneRotateLock"));
		app.Run("look PlaneRotateReset", "tap");
		Assert.Equal(Quaternion.identity.ToString(), App.Find("Head").transform.rotation.ToString());
	}
}
