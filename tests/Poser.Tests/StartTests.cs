/*
 * Tests of the start flow and of starting a new project, driven by simulated clicks and key
 * presses. The first test calls Open twice to show that agreeing to the policy is kept across
 * runs, and the second checks that a new project empties figures and history.
 */
using UnityEngine;
using Xunit;

public class StartTests : AppTest
{
	[Fact]
	public void Job1_FirstRunShowsPolicyThenSignIn_SecondRunSkipsPolicy()
	{
		Open();
		Assert.True(M.privacyPolicyPopup.gameObject.activeSelf);
		Assert.False(M.userAccountManager.popup.gameObject.activeSelf);

		App.Click("privacyPolicyButton");            // not ticked yet: agree does nothing
		Assert.True(M.privacyPolicyPopup.gameObject.activeSelf);
		// Ticking the checkbox first lets the same agree click close the policy and show sign-in.
		App.Click("checkAgreeButton");
		App.Click("privacyPolicyButton");
		Assert.False(M.privacyPolicyPopup.gameObject.activeSelf);
		Assert.True(M.userAccountManager.popup.gameObject.activeSelf);

		Open();
		Assert.False(M.privacyPolicyPopup.gameObject.activeSelf);
		Assert.True(M.userAccountManager.popup.gameObject.activeSelf);
	}

	[Fact]
	public void Job5_NewProjectClearsFiguresAndHistory()
	{
		OpenEditor();
		AddFigure();
		Assert.Single(App.Figures());
		Assert.NotEmpty(M.myWorkHitoryList);

		MainMenu("poserMainPopupController.OnClickNewProject");
		App.Click("poserPopupController.OnClickYes");
		Assert.Empty(App.Figures());
		Assert.Empty(M.myWorkHitoryList);
		// A cursor of -1 goes with the emptied history.
		Assert.Equal(-1, M.curHistoryCursor);

		for (int i = 0; i < 4; i++)                      // Back opens the main menu and closes it, each time
		{
			App.Key(KeyCode.Escape);
			// Even presses open the menu and odd ones close it, so it is open after the first and
			// third.
			Assert.Equal(i % 2 == 0, M.mainPopupManager.gameObject.activeSelf);
		}
	}
}
