/*
 * Tests XpSystem's fill bar and saved points. The constructor registers an XpBar popup under
 * Effects/XpBar, which is the source of the XpBar(Clone) found later, and links a fill Image. The
 * fill is current points over the cap, so 10 of 100 reads 0.1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class XpTests : GameTest
{
	Image bar;
	XpSystem xp;

	public XpTests()
	{
		GameObject popup = Obj("XpBar");
		popup.AddComponent<XpBar>().UIText = Obj("Text", popup).AddComponent<Text>();
		Host.Register("Effects/XpBar", popup);
		bar = Obj("XpFill").AddComponent<Image>();
		xp = Obj("XpSystem").AddComponent<XpSystem>();
		xp.fillXpBar = bar;
	}

	[Fact]
	public void UpdateXpBarSavesXpAndPopsItsAmount()
	{
		Host.Step();
		xp.UpdateXpBar(5);
		xp.UpdateXpBar(5);

		UserPrefs.Load();
		Assert.Equal(10, UserPrefs.CurrentXpPoints);
		Assert.Equal(0.1f, bar.fillAmount, 3);
		Text popupText = GameObject.Find("XpBar(Clone)").GetComponent<XpBar>().UIText;
		Assert.Equal("XP 5+", popupText.text);
		// The popup clone is gone 2.1 seconds later.
		Host.Run(2.1f);
		Assert.Null(GameObject.Find("XpBar(Clone)"));
	}

	[Fact]
	public void ReachingTheCapDoublesItAndLoadsIntoTheBar()
	{
		UserPrefs.CurrentXpPoints = 95;
		UserPrefs.Save();
		Host.Step();
		Assert.Equal(0.95f, bar.fillAmount, 3);

		// At 95 of 100 the bar reads 0.95. Adding 5 reaches the cap, which doubles to 200, so the
		// 100 points fill half the bar.
		xp.UpdateXpBar(5);

		UserPrefs.Load();
		Assert.Equal(100, UserPrefs.CurrentXpPoints);
		Assert.Equal(200, UserPrefs.MaxXpPoints);
		Assert.Equal(0.5f, bar.fillAmount, 3);
	}
}
