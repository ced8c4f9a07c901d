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
		app.Run("look PlaneNetwork", "wait 45");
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
		Quaternion expected = Quaternion.Inverse(Quaternion.Euler(10, 30, 0));
		Quaternion head = App.Find("Head").transform.rotation;
		Assert.Equal(expected.ToString(), head.ToString());
		Assert.Equal("RotateUnlock", App.Find("PlaneRotateLock").GetComponent<Renderer>().material.mainTexture.name);
	}
}
