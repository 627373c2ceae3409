/*
 * Drives two loading-screen scripts on the Host frame loop and checks when they change. xUnit
 * makes a new instance for every test, so the Host.Reset in the constructor runs before each one.
 */
using UnityEngine;
using UnityHost;
using Xunit;

// Issue 2: first-commit scripts running on the engine stand-in's frame loop.
public class LoadingTests
{
	public LoadingTests() { Host.Reset(); }

	[Fact]
	public void LoadingPanelFadesItsTexturesThenDestroysItself()
	{
		GameObject panel = new GameObject("Loading");
		UITexture tex = new GameObject("bg").AddComponent<UITexture>();
		GamePanelLoadingController c = panel.AddComponent<GamePanelLoadingController>();
		c.ts = new UITexture[] { tex };
		// At 0.25 s the alpha is between 0.3 and 0.6; by 0.75 s the panel is destroyed.
		Host.RunSeconds(0.25f);
		Assert.InRange(tex.alpha, 0.3f, 0.6f);
		Host.RunSeconds(0.5f);
		Assert.False(panel);
	}

	[Fact]
	public void LoadingDotsLightInTurnThenAllGoOut()
	{
		FirstLoadPointAnimation a = new GameObject("Dots").AddComponent<FirstLoadPointAnimation>();
		a.loadingPoint = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			a.loadingPoint[i] = new GameObject("dot" + i).AddComponent<UISprite>();
			a.loadingPoint[i].gameObject.SetActive(false);
		}
		a.pointAnimationDuration = 3;
		// With a duration of 3 and three dots, the first dot is lit by 1.1 s and the third by 3.1
		// s; by 4.1 s the first has gone out.
		Host.RunSeconds(1.1f);
		Assert.True(a.loadingPoint[0].gameObject.activeSelf);
		Assert.False(a.loadingPoint[1].gameObject.activeSelf);
		Host.RunSeconds(2f);
		Assert.True(a.loadingPoint[2].gameObject.activeSelf);
		Host.RunSeconds(1f);
		Assert.False(a.loadingPoint[0].gameObject.activeSelf);
	}
}
