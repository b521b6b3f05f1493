using UnityEngine;
using Xunit;

public class OnboardingTests : GameTest
{
	[Fact]
	public void FirstLaunchShowsTheOnboardingsFirstText ()
	{
		Start ();
		Host.Wait (2f);
		Assert.Contains ("tutTextField: " + LocalizationEditor.LEManager.Get (LocalizationEditor.LEKeys.Tut0), Screen);
		Assert.Empty (Host.Errors);
	}
}
