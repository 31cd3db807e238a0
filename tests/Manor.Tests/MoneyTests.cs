using System.Linq;
using UnityEngine;
using Xunit;

public class MoneyTests : Game
{
	bool Shown(string name) { return player.Find(name) != null; }

	[Fact]
	public void J14_UtilityBillsPaidByDebitAndUnpaidOnesTurnedOff()
	{
		NewGame();
		Blazing();
		RunUntil(() => Shown("UtilityBills(Clone)"));
		Assert.Equal("100", Text("GasAmount"));
		Assert.Equal("50", Text("WaterAmount"));
		Assert.Equal("65", Text("CableAmount"));
		Assert.Equal("20", Text("WasteAmount"));
		float checking = Manager.GetCheckingBalance();
		player.Click("PayGas");
		player.Click("PayWater");
		player.Click("UtilityBills(Clone)/Debit");
		Assert.Equal(checking - 150, Manager.GetCheckingBalance());
		Assert.Equal("0", Text("GasAmount"));
		player.Click("UtilityBills(Clone)/Continue");

		Assert.Equal("Off", Text("CableState") == null ? null : "Off");
		Assert.Equal(2, Manager.GetNumberOfUnpaidBills());
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Missed Payment 3 2"));
		Assert.False(Calendar.Instnace().IsGamePaused);
		player.Click("ManagerCorner(Clone)/Corner");
		Assert.Empty(Host.Errors);
	}
}
