/*
 * Tests the manager screen opened from ManagerCorner: its tabs and labels, calculator transfers
 * between accounts, the win on paying off the loan, eviction, how deposits are paid back, and the
 * info popups. Opening the screen pauses the calendar, switches the game state to the manager and
 * hides the HUD bars. Clicking the corner again closes the screen and resumes. Balances are
 * checked both through Manager and through the labels, so the two must agree.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagerTests : Game
{
	[Fact]
	public void TheManagerScreenShowsTheHouseAndClosesBackToTheRunningGame()
	{
		tenant t = MoveInOne();
		player.Click("ManagerCorner(Clone)/Corner");
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Equal(gameState.gameManager, mainInterface.Instance().currGameState);
		Assert.Null(player.Find("MoneyBar(Clone)"));
		// One resident needs one bathroom and the house has none, so the count of 0 is shown in
		// red.
		Assert.Equal("1", Text("UtilityRooms(Clone)/BathroomsNeeded"));
		Assert.Equal("0", Text("UtilityRooms(Clone)/Bathrooms"));
		Assert.Equal(Color.red, player.Find("UtilityRooms(Clone)/Bathrooms").GetComponent<UILabel>().color);
		Assert.Equal(t.GetGender == Gender.Male ? "1" : "0", Text("TenantsBar(Clone)/Male"));
		// "0/1" means no three-star bedroom is free out of one, because the resident occupies it.
		Assert.Equal("0/1", Text("SocialBar(Clone)/ThreeStarFree"));
		Assert.Equal("3", Text("SocialBar(Clone)/SocialTotal"));
		UICheckbox[] mood = player.Find("HappinessBar(Clone)").GetComponentsInChildren<UICheckbox>();
		int h = t.GetHappiness;
		// The happiness value selects a mood checkbox: above 75 picks index 0, 25 or less picks 1,
		// 26 to 50 picks 3, and anything else picks 2. For example, 60 selects checkbox 2.
		Assert.True(mood[h > 75 ? 0 : h <= 25 ? 1 : h <= 50 ? 3 : 2].isChecked);

		player.Click("UtilitiesTab");
		// Each tab replaces the content of the previous one, so the utility rooms panel is gone.
		Assert.Null(player.Find("UtilityRooms(Clone)"));
		Assert.Equal("100", Text("UtilityTab(Clone)/GasAmount"));
		player.Click("FinanceTab");
		Assert.Equal(((int)Manager.GetCheckingBalance()).ToString(), Text("FinanceTab(Clone)/Checking"));
		// 20000 is the medium loan from the menu tests.
		Assert.Equal("20000", Text("FinanceTab(Clone)/Loan"));
		Assert.Equal("650", Text("FinanceFooter(Clone)/CreditScore"));
		player.Click("TenantsTab");
		Assert.Equal(t.GetName(), Text("TenantSlider(Clone)/TenantCard(Clone)/Front/Name"));
		player.Click("BudgetTab");
		Assert.Equal("900", Text("Spending(Clone)/House"));
		// The 150 spent on events is the low party that MoveInOne paid. The 200 of deposits is the
		// resident's security deposit.
		Assert.Equal("150", Text("Spending(Clone)/Events"));
		Assert.Equal("200", Text("Income(Clone)/Deposits"));

		player.Click("ManagerCorner(Clone)/Corner");
		player.Frame();
		Assert.False(Calendar.Instance().IsGamePaused);
		// Closing the screen removes the manager objects on the next frame and brings back the
		// money bar and the calendar.
		Assert.Null(player.Find("MainManager(Clone)"));
		Assert.Null(player.Find("Spending(Clone)"));
		Assert.NotNull(player.Find("MoneyBar(Clone)"));
		Assert.NotNull(player.Find("Calendar(Clone)/CalendarButton"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TransferMovesMoneyBetweenTheChosenAccounts()
	{
		NewGame();
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("FinanceTab");
		player.Click("FromSavings");
		player.Click("ToChecking");
		player.Click("Transfer");
		Assert.Equal("Savings", Text("Calculator(Clone)/From"));
		Assert.Equal("Checking", Text("Calculator(Clone)/To"));
		// On medium, savings starts at 1000 and checking at 3500.
		Assert.Equal("1000", Text("Calculator(Clone)/FromBalance"));
		Type("40");
		Assert.Equal("40", Text("Calculator(Clone)/Display"));
		player.Click("Clear");
		Assert.Equal("0", Text("Calculator(Clone)/Display"));
		// Typed amounts are capped at the source's balance, so 5000 shows as 1000.
		Type("5000");
		Assert.Equal("1000", Text("Calculator(Clone)/Display"));
		player.Click("Finish");
		Assert.Null(player.Find("Calculator(Clone)"));
		Assert.Equal(0, Manager.GetSaved());
		// Savings is emptied into checking: 3500 + 1000 = 4500. The third argument compares the
		// values at zero decimal places.
		Assert.Equal(4500, Manager.GetCheckingBalance(), 0);
		Assert.Equal("4500", Text("FinanceTab(Clone)/Checking"));
		Assert.Equal("0", Text("FinanceTab(Clone)/Savings"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ATransferIsCappedByWhatIsOwedAndTheSameAccountCannotBeBothEnds()
	{
		NewGame("easy");
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("FinanceTab");
		player.Click("FromChecking");
		player.Click("ToChecking");
		// Choosing checking as the destination while it is already the source is refused, and the
		// source stays checked.
		Assert.True(player.Find("FromChecking").GetComponent<UICheckbox>().isChecked);
		player.Click("ToCredit");
		player.Click("FromChecking");
		player.Click("Transfer");
		player.Click("7");
		// Nothing is owed on the credit account yet, so a typed 7 is capped to 0.
		Assert.Equal("0", Text("Calculator(Clone)/Display"));
		player.Click("Exit");
		Assert.Null(player.Find("Calculator(Clone)"));

		// This adds 120 owed on credit. The short wait before clicking Transfer again follows.
		Manager.SubtractFunds(managerInterface.PaymentType.Credit, -120);
		player.Wait(0.3f);
		player.Click("Transfer");
		Type("500");
		// The amount is capped at what is owed: 500 becomes 120.
		Assert.Equal("120", Text("Calculator(Clone)/Display"));
	}

	[Fact]
	public void PayingTheLoanToZeroWins()
	{
		NewGame("easy");
		// On easy the loan is 15000, and this payment into checking covers all of it.
		Manager.GetPaid(15000);
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("FinanceTab");
		player.Click("FromChecking");
		player.Click("ToLoan");
		player.Click("Transfer");
		Type("15000");
		player.Click("Finish");
		// Bringing the loan to 0 shows both the win popup and the trophy.
		Assert.Equal(0, Manager.GetLoan());
		Assert.NotNull(player.Find("WinGame(Clone)"));
		Assert.NotNull(player.Find("Trophy(Clone)"));
	}

	[Fact]
	public void EvictingReturnsTheDepositAndFreesTheBed()
	{
		tenant t = MoveInOne();
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("TenantsTab");
		player.Click("TenantCard(Clone)/Select");
		player.Click("Evict");
		// Eviction hands back the 200 deposit, so the confirmation shows that amount.
		Assert.Equal("200", Text("EvictConfirm(Clone)/Deposit"));
		float checking = Manager.GetCheckingBalance();
		player.Click("Confirm");
		Assert.Empty(roster.Instance().tenants);
		Assert.Equal(checking - 200, Manager.GetCheckingBalance());
		Assert.Equal(0, roster.Instance().MaleResidents + roster.Instance().FemaleResidents);
		Assert.Equal(RoomState.NotOccupied, buildingInterface.Instance().bedroomsOwned[0].CurrentRoomState);
		Assert.Null(player.Find("TenantCard(Clone)"));
		Assert.Null(player.Find("EvictConfirm(Clone)"));
		player.Frame();
		// The resident's scene object is removed only after a further frame.
		Assert.Equal(0, Host.SceneObjects().Count(g => g.name == "Tenant(Clone)"));
		Assert.Contains(Host.Log, l => l.StartsWith("Metric: Tenant Left 1 2"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DepositsComeFromCheckingThenSavings()
	{
		MoveInOne();
		// Checking is left at exactly 50 before the eviction.
		Manager.SubtractFunds(managerInterface.PaymentType.Debit, Manager.GetCheckingBalance() - 50);
		float savings = Manager.GetSaved();
		Manager.evictSingleTenant(roster.Instance().tenants[0]);
		Assert.Equal(0, Manager.GetCheckingBalance());
		// The 200 deposit is taken as 50 from checking, which empties it, and 150 from savings.
		Assert.Equal(savings - 150, Manager.GetSaved());
	}

	[Fact]
	public void InfoButtonsOpenDetailsOneAtATime()
	{
		NewGame();
		player.Click("ManagerCorner(Clone)/Corner");
		player.Click("FinanceTab");
		player.Click("CheckingHelp(Clone)/Info");
		Assert.NotNull(player.Find("CheckingHelpInfo(Clone)"));
		player.Click("SavingsHelp(Clone)/Info");
		// While one info popup is open, clicking another info button does not open it.
		Assert.Null(player.Find("SavingsHelpInfo(Clone)"));
		player.Click("CheckingHelpInfo(Clone)/Close");
		Assert.Null(player.Find("CheckingHelpInfo(Clone)"));

		player.Click("creditDetailsButton(Clone)/Details");
		Assert.Equal("9%", Text("CreditDetails(Clone)/Interest"));
		Assert.Equal("1000", Text("CreditDetails(Clone)/Limit"));
		// The credit details show the fixed figures of a new medium game.
		Assert.Equal("1/9", Text("CreditDetails(Clone)/DueDate"));
		player.Click("CreditDetails(Clone)/Close");
		player.Click("loanDetailsButton(Clone)/Details");
		Assert.Equal("20000", Text("LoanDetails(Clone)/Balance"));
		// The loan details show the full 20000 balance of a new medium game along with its minimum
		// payment and remaining months.
		Assert.Equal("602", Text("LoanDetails(Clone)/MinimumPayment"));
		Assert.Equal("36", Text("LoanDetails(Clone)/MonthsLeft"));
		player.Click("LoanDetails(Clone)/Close");

		player.Click("BudgetTab");
		player.Click("SalaryDetails");
		Assert.Equal("2000", Text("IncomeDetails(Clone)/Salary"));
		Assert.Equal("0", Text("IncomeDetails(Clone)/Trash"));
		// No trash has been picked up yet, so the total income equals the salary.
		Assert.Equal("2000", Text("IncomeDetails(Clone)/Total"));
		player.Click("IncomeDetails(Clone)/Close");
		player.Click("OtherDetails");
		Assert.Equal("0", Text("OtherSpending(Clone)/Overdraft"));
		player.Click("SalaryDetails");
		// With the other-spending popup still open, the salary details do not open again.
		Assert.Null(player.Find("IncomeDetails(Clone)"));
		Assert.Empty(Host.Errors);
	}
}
