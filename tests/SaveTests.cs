// Issue 4: currencies saved masked through IntEnc and SPlayerPrefs, as the game's stats keeper saves and reloads them.
using UnityEngine;
using Xunit;
using static Harness;

public class SaveTests
{
	static string Boot(string dir = null)
	{
		dir = Harness.Boot(dir);
		Harness.Run(0.5f);
		return dir;
	}

	[Fact]
	public void CurrencySavedByTheGameIsReadBackAfterARebootInTheSameDataFolder()
	{
		string dir = Boot();
		int souls = Stats.Cur_Souls.GetValue(), gems = Stats.Cur_Gems.GetValue();
		Stats.AddCurrency(1234, 5);

		// the prefs keep only the masked form: name;encoded;antiValue;shifter;mask
		string[] saved = SPlayerPrefs.GetString("Player_Souls").Split(';');
		Assert.Equal(5, saved.Length);
		Assert.NotEqual((souls + 1234).ToString(), saved[1]);

		Boot(dir);
		Assert.Equal(souls + 1234, Stats.Cur_Souls.GetValue());
		Assert.Equal(gems + 5, Stats.Cur_Gems.GetValue());
		Assert.Equal(souls + 1234, IntEnc.DeSerializeFromStr("Player_Souls", -1).GetValue());
	}

	[Fact]
	public void TamperedOrUnreadableSavedCurrencyFallsBackToTheDefault()
	{
		string dir = Boot();
		Stats.AddCurrency(800, 9);

		// the encoded field changed without its complement: the check fails
		string[] gems = SPlayerPrefs.GetString("Player_Gems").Split(';');
		gems[1] = (int.Parse(gems[1]) + 1).ToString();
		SPlayerPrefs.SetString("Player_Gems", string.Join(";", gems));
		// a field that does not parse
		SPlayerPrefs.SetString("Player_Souls", "Player_Souls;12x;3;4");
		PlayerPrefs.Save();

		Assert.Equal(42, IntEnc.DeSerializeFromStr("Player_Gems", 42).GetValue());
		Assert.Equal(42, IntEnc.DeSerializeFromStr("Player_Souls", 42).GetValue());
		Boot(dir);
		Assert.Equal(0, Stats.Cur_Gems.GetValue());
		Assert.Equal(0, Stats.Cur_Souls.GetValue());
	}
}
