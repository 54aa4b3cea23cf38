using System.IO;
using Xunit;

public class MenuTests
{
	[Fact]
	public void IntroWaitsForAKeyThenTheMenuShowsTheFiveSaveSlots()
	{
		Play.Boot();
		Play.Do("wait 5");
		Assert.Contains("pressanykey [ffffff]: Press any button to continue", Play.Screen());
		Play.Do("Return", "wait 2");
		string s = Play.Screen();
		for (int i = 0; i < 5; i++)
			Assert.Contains("save_select_menu" + i + " ", s);
		Assert.Contains("1 : Empty", s);
	}
}
