/*
 * Drives the game through the inherited player by clicking objects by path, stepping frames and
 * reading labels with Text, then checks the money systems: pro-rata rent, the chosen rent level,
 * utility bills, mortgage and credit-card bills, and credit limit changes. Each test sets up with
 * MoveInOne or NewGame. Most then call Blazing and RunUntil a popup appears before reading its
 * fields, and several finish by requiring that Host.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MoneyTests : Game
{
	/// <summary>
	/// True while an object at this path is found in the scene; used as the stop condition for
	/// RunUntil.
	/// </summary>
	bool Shown(string name) { return player.Find(name) != null; }

	[Fact]
	public void RentIsCollectedProRataInTheMonthTheTenantJoined()
	{
		tenant t = MoveInOne();
		Blazing();
		RunUntil(() => Shown("Rent(Clone)"));
		// The rent popup pauses the calendar until its OK button is clicked.
		Assert.True(Calendar.Instance().IsGamePaused);
		// A full rent of 300 spread over a 31-day month for 22 - 5 = 17 days: 300 / 31 * 17 =
		// 164.51, truncated to 164 by the int cast; it is 0 if the tenant did not pay.
		int rent = t.HasPaidRent() ? (int)(300f / 31 * (22 - 5)) : 0;
		Assert.Equal(rent.ToString(), Text("Rent(Clone)/Rent"));
		Assert.Equal("1", Text("Rent(Clone)/Tenants"));
		Assert.Equal(t.HasPaidRent() ? "1" : "0", Text("Rent(Clone)/PayingTenants"));
		player.Click("Rent(Clone)/OK");
		Assert.False(Calendar.Instance().IsGamePaused);
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("BudgetTab");
		// The same figure must reach the income rent row on the budget tab, so the payment is
		// recorded as well as shown.
		Assert.Equal(rent.ToString(), Text("Income(Clone)/Rent"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheRentLevelChosenOnTheTenantsTabIsCharged()
	{
		MoveInOne();
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("TenantsTab");
		// The selected rent level's checkbox reads unchecked and the others checked, so Medium
		// starts selected and clicking High flips High off and Medium on.
		Assert.False(player.Find("RentMedium").GetComponent<UICheckbox>().isChecked);
		player.Click("RentHigh");
		Assert.Equal(Rent.high, roster.Instance().CurrentRent);
		Assert.False(player.Find("RentHigh").GetComponent<UICheckbox>().isChecked);
		Assert.True(player.Find("RentMedium").GetComponent<UICheckbox>().isChecked);
		player.Click("RentLow");
		Assert.Equal(Rent.low, roster.Instance().CurrentRent);
		Assert.True(player.Find("RentHigh").GetComponent<UICheckbox>().isChecked);
		player.Click("ManagerCorner(Clone)/Corner");

		var resident = new tenant();
		// A tenant set up by hand rather than through a move-in, so rent and happiness can be
		// checked on exact values.
		resident.Initialize(null, null, 1, 1, 50, "Test", "Tenant", "", 700, true, "0B01 Room", Gender.Male, "s99", 99);
		Assert.Equal(1f, resident.RentReliability);
		// The tenant gets a scene object cloned from the roster's tenant prefab before rent is
		// collected.
		resident.PlaceInWorld(Object.Instantiate(roster.Instance()._tenantPrefab));
		// With Low still selected, collecting yields 250 and happiness then reads 55; after
		// ChangeRent(2) collecting yields 350 and happiness reads 50.
		Assert.Equal(250, resident.CollectRent());
		Assert.Equal(55, resident.GetHappiness);
		roster.Instance().ChangeRent(2);
		Assert.Equal(350, resident.CollectRent());
		Assert.Equal(50, resident.GetHappiness);
	}

	[Fact]
	public void UtilityBillsPaidByDebitAndUnpaidOnesTurnedOff()
	{
		NewGame();
		Blazing();
		RunUntil(() => Shown("UtilityBills(Clone)"));
		// Bill amounts for a new game with no residents.
		Assert.Equal("100", Text("GasAmount"));
		Assert.Equal("50", Text("WaterAmount"));
		Assert.Equal("65", Text("CableAmount"));
		Assert.Equal("20", Text("WasteAmount"));
		float checking = Manager.GetCheckingBalance();
		player.Click("PayGas");
		player.Click("PayWater");
		// Debit pays only the toggled bills, gas 100 + water 50 = 150 out of checking, and zeroes
		// the paid gas amount.
		player.Click("UtilityBills(Clone)/Debit");
		Assert.Equal(checking - 150, Manager.GetCheckingBalance());
		Assert.Equal("0", Text("GasAmount"));
		player.Click("UtilityBills(Clone)/Continue");
		Assert.False(Calendar.Instance().IsGamePaused);
		// Cable and waste were left unpaid, so two bills stay unpaid and a Missed Payment metric
		// is logged.
		Assert.Equal(2, Manager.GetNumberOfUnpaidBills());
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Missed Payment 3 2"));

		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("UtilitiesTab");
		Assert.Equal("100", Text("UtilityTab(Clone)/GasAmount"));
		// Gas, which was paid, stays On while unpaid cable is switched Off.
		Assert.Equal("On", Text("UtilityTab(Clone)/GasState"));
		Assert.Equal("155", Text("UtilityTab(Clone)/CableAmount"));
		Assert.Equal("Off", Text("UtilityTab(Clone)/CableState"));
		Assert.Equal("65", Text("UtilityTab(Clone)/WasteAmount"));
		Assert.Equal("2/20", Text("UtilityTab(Clone)/DueDate1"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void UtilityBillsGrowWithEachResident()
	{
		MoveInOne();
		// With one resident each bill is above the new-game popup amounts: 100 to 115, 50 to 58,
		// 65 to 75, 20 to 27.
		Assert.Equal(115, Manager.GetBillAmount(BillType.GasElectric));
		Assert.Equal(58, Manager.GetBillAmount(BillType.WaterSewer));
		Assert.Equal(75, Manager.GetBillAmount(BillType.CableNet));
		Assert.Equal(27, Manager.GetBillAmount(BillType.WasteRecycling));
	}

	[Fact]
	public void AnUnpaidMortgageAddsALateFeeAndTheThirdMissLoses()
	{
		NewGame();
		Blazing();
		RunUntil(() => Shown("LoanBill(Clone)"));
		Assert.Equal(Month.February, Calendar.Instance().CurrentMonth.monthValue);
		Assert.Equal("$20000", Text("LoanBill(Clone)/Balance"));
		Assert.Equal("$602", Text("LoanBill(Clone)/MinimumDue"));
		player.Click("LoanBill(Clone)/Later");
		Assert.NotNull(player.Find("LateFee(Clone)"));
		// Later adds one month of interest at 5.25% a year plus a 30 fee: 20000 + 87.50 + 30 =
		// 20117.50.
		Assert.Equal(20000 + 20000 * 0.0525 / 12 + 30, Manager.GetLoan(), 0.01);
		Assert.Equal(36, Calendar.Instance().remainingMonths);
		player.Click("LateFee(Clone)/OK");
		Assert.False(Calendar.Instance().IsGamePaused);

		// With the Later click as the first miss, the first ResetLoan leaves the game running; the
		// second, after one frame, shows LoseGame and logs the lose metric.
		Manager.ResetLoan();
		Assert.Null(player.Find("LoseGame(Clone)"));
		Manager.ResetLoan();
		player.Frame();
		Assert.NotNull(player.Find("LoseGame(Clone)"));
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Game Lose"));
	}

	[Fact]
	public void PayingTheMinimumThroughTheLoanPopupAvoidsTheLateFee()
	{
		NewGame();
		Blazing();
		// The clock is paused so nothing advances while the loan bill is raised directly by
		// UpdateBills.
		Calendar.Instance().Pause(null);
		Manager.UpdateBills(BillType.HouseLoan);
		player.Click("LoanBill(Clone)/FromChecking");
		Assert.Equal("Checking", Text("Calculator(Clone)/From"));
		Assert.Equal("Loan", Text("Calculator(Clone)/To"));
		Type("602");
		Assert.Equal("602", Text("Calculator(Clone)/Display"));
		float checking = Manager.GetCheckingBalance();
		player.Click("Finish");
		Assert.Equal(checking - 602, Manager.GetCheckingBalance());
		Assert.Equal("$0", Text("LoanBill(Clone)/MinimumDue"));
		player.Click("LoanBill(Clone)/Later");
		Assert.Null(player.Find("LateFee(Clone)"));
		// The 602 payment comes off before interest and no fee is added: 19398 * (1 + 0.004375) =
		// 19482.87.
		Assert.Equal((20000 - 602) * (1 + 0.0525 / 12), Manager.GetLoan(), 0.01);
	}

	[Fact]
	public void AnUnpaidCreditCardMinimumAddsInterestAndALateFee()
	{
		NewGame();
		Blazing();
		// Choosing the first party option and paying by credit puts 150 on the card, which later
		// comes back as the credit bill.
		RunUntil(() => Shown("PartyPopup(Clone)"), 60);
		player.Click("Toggle1");
		player.Click("Continue");
		player.Click("Credit");
		player.Click("Pay");
		RunUntil(() => Shown("PostParty(Clone)"), 20);
		player.Click("Skip");
		RunUntil(() => Shown("CreditBill(Clone)"));
		Assert.Equal("$150", Text("CreditBill(Clone)/Balance"));
		Assert.Equal("$3", Text("CreditBill(Clone)/MinimumDue"));
		player.Click("CreditBill(Clone)/Later");
		Assert.NotNull(player.Find("LateFee(Clone)"));
		// Skipping the minimum adds a month at 9% a year plus the 30 fee: 150 * 1.0075 + 30 =
		// 181.13.
		Assert.Equal(150 * (1 + 0.09 / 12) + 30, Manager.GetCredit(), 0.01);
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Missed Payment 2 2"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TwelveBillsPaidRaiseTheCreditScoreAndLimitAndAMissLowersThem()
	{
		NewGame();
		// Twelve credit-card bills in a row raise the limit to 1250 and show CreditUp after a
		// frame.
		for (int i = 0; i < 12; i++) Manager.UpdateBills(BillType.CreditCard);
		player.Frame();
		Assert.NotNull(player.Find("CreditUp(Clone)"));
		Assert.Equal(1250, Manager.GetCreditLimit());

		// A cable bill is dismissed unpaid with Continue; the eight credit-card bills that follow
		// bring CreditDown and drop the limit by 100 to 1150.
		Manager.UpdateBills(BillType.CableNet);
		player.Click("UtilityBills(Clone)/Continue");
		for (int i = 0; i < 8; i++) Manager.UpdateBills(BillType.CreditCard);
		player.Frame();
		Assert.NotNull(player.Find("CreditDown(Clone)"));
		Assert.Equal(1150, Manager.GetCreditLimit());
	}
}
