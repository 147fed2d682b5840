using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void AVariableValueAddsSignedAmountsAndNeverDropsBelowZero()
    {
        GameConfiguration.SetIntegerGameKeyValue("CashEarned", 100);
        GameConfiguration.SetVariableIntegerGameKeyValue("CashEarned", 50);
        Assert.Equal(150, GameConfiguration.GetIntegerGameKeyValue("CashEarned"));
        GameConfiguration.SetVariableIntegerGameKeyValue("CashEarned", -200);
        Assert.Equal(0, GameConfiguration.GetIntegerGameKeyValue("CashEarned"));
    }
}
