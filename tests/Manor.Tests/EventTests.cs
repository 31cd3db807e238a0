/*
 * Drives the party and social events end to end through the Player helper, which clicks, waits and
 * finds scene objects by path, then checks balances, labels and spawned objects against each step.
 * Each test starts from NewGame in the Game base, so every run begins from a fresh PlayerPrefs
 * file and a new house. A paid event goes through a fixed sequence: option toggle, Continue,
 * account choice, the PartyPayment summary, then Pay. After the party the post-party screen offers
 * TenantToggle cards, and whether a card can be picked depends on the bedrooms and social rooms
 * built beforehand with Build or BuildHouse.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : Game
{
	/// <summary>The first Friday's party comes on day 6 at 1:00.</summary>
	void ToFirstParty()
	{
		// Every test that starts here relies on the party popup being open and the calendar paused
		// once this helper returns.
		NewGame();
		// Thirty-one seconds of frames from a fresh game is how long it takes for the popup
		// described in the summary to come up.
		player.Wait(31);
	}

	/// <summary>
	/// Matches the exact name, so spawned copies are counted by their "(Clone)" suffix. A count
	/// taken before and after a step shows how many objects the step spawned.
	/// </summary>
	int Count(string name) { return Host.SceneObjects().Count(g => g.name == name); }

	[Fact]
	public void PartyPaidByDebitRunsWithMusicGuestsAndTrashThenThePostPartyEvent()
	{
		ToFirstParty();
		Assert.NotNull(player.Find("PartyPopup(Clone)"));
		Assert.True(Calendar.Instance().IsGamePaused);
		Assert.Equal("150", Text("PartyPopup(Clone)/Option1/Cost"));
		Assert.Equal("10", Text("PartyPopup(Clone)/Option1/Happiness"));
		// Option 2's price varies between runs and can be either of two values, so it is read from
		// the label and reused below for the exact payment checks.
		int cost = int.Parse(Text("PartyPopup(Clone)/Option2/Cost"));
		Assert.Contains(cost, new[] { 250, 350 });
		// Captured before paying so that the charge can be checked to the unit after Pay.
		float checking = Manager.GetCheckingBalance();

		player.Click("Toggle2");
		player.Click("Continue");
		Assert.NotNull(player.Find("PartyPopup(Clone)/Confirm"));
		player.Click("Debit");
		// The labels show whole numbers, so the float balance is truncated to an int first. For
		// example, checking 3500 and cost 250 give Available "3500" and Remainder "3250".
		Assert.Equal(((int)checking).ToString(), Text("PartyPayment(Clone)/Available"));
		Assert.Equal(cost.ToString(), Text("PartyPayment(Clone)/Cost"));
		Assert.Equal(((int)checking - cost).ToString(), Text("PartyPayment(Clone)/Remainder"));
		// Taken before the party starts so that the party's own trash shows up as a difference.
		int trash = Count("Trash(Clone)");
		player.Click("Pay");

		Assert.Equal(checking - cost, Manager.GetCheckingBalance());
		Assert.NotNull(PartyNGUI.Instance());
		AudioSource music = Camera.main.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		// The party plays clip 0. The social event in a later test plays clip 1.
		Assert.Same(AudioManager.Instance().clips[0], music.clip);
		int guests = EventInterface.Instance().PotentialTenants.Length;
		Assert.Contains(guests, new[] { 6, 7 });
		// Each potential tenant comes to the party as one Tenant object.
		Assert.Equal(guests, Count("Tenant(Clone)"));
		player.Wait(9);
		// Unity's overloaded == treats a destroyed object as null, which Assert.Null would not
		// detect, so the comparison is written out.
		Assert.True(PartyNGUI.Instance() == null);
		// Nine seconds later the party has added between 2 and 4 pieces of trash and every guest
		// has been removed.
		Assert.InRange(Count("Trash(Clone)") - trash, 2, 4);
		Assert.Equal(0, Count("Tenant(Clone)"));
		player.Wait(1);
		Assert.NotNull(player.Find("PostParty(Clone)"));
		// One more second brings up the post-party screen, which shows one card per guest.
		Assert.Equal(guests, Host.SceneObjects().Count(g => g.GetComponent<TenantToggle>()));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ContinueWithNothingChosenShowsTheDeclineLabels()
	{
		ToFirstParty();
		player.Click("Continue");
		// Continuing with no option chosen swaps the Choose labels for the Deny labels and shows
		// each option's picture with a sprite whose name ends in "no".
		Assert.NotNull(player.Find("PartyPopup(Clone)/Deny"));
		Assert.Null(player.Find("PartyPopup(Clone)/Choose"));
		Assert.EndsWith("no", player.Find("PartyPopup(Clone)/Option1/Picture").GetComponent<UISprite>().spriteName);
		player.Click("Back");
		Assert.NotNull(player.Find("PartyPopup(Clone)/Choose"));
		Assert.Null(player.Find("PartyPopup(Clone)/Deny"));
	}

	[Fact]
	public void PayingMoreThanTheAccountsHoldChargesTheOverdraftFeeOrRefusesTheCredit()
	{
		NewGame();
		float checking = Manager.GetCheckingBalance();
		// A debit of one more than the balance is refused. Instead of the payment, a fee of 30 is
		// taken, so 3500 would become 3470.
		Assert.False(Manager.SubtractFunds(managerInterface.PaymentType.Debit, checking + 1));
		Assert.Equal(checking - 30, Manager.GetCheckingBalance());
		player.Frame();
		// The overdraft notice appears only after a frame has run. It pauses the calendar until OK
		// is clicked.
		Assert.NotNull(player.Find("Overdraft(Clone)"));
		Assert.True(Calendar.Instance().IsGamePaused);
		player.Click("Overdraft(Clone)/OK");
		Assert.False(Calendar.Instance().IsGamePaused);

		// A negative amount on Credit raises GetCredit by that much. 1000 matches the credit limit
		// from the menu tests, so the extra -1 that follows is refused and CreditOver appears on
		// the next frame.
		Assert.True(Manager.SubtractFunds(managerInterface.PaymentType.Credit, -1000));
		Assert.Equal(1000, Manager.GetCredit());
		Assert.False(Manager.SubtractFunds(managerInterface.PaymentType.Credit, -1));
		player.Frame();
		Assert.NotNull(player.Find("CreditOver(Clone)"));
	}

	[Fact]
	public void SocialEventOnTheSecondWednesdayDeclinedOrPaidByCredit()
	{
		ToFirstParty();
		// Exit declines the party and the game resumes without a charge. Another 31 seconds then
		// brings up the social event.
		player.Click("Exit");
		Assert.Null(player.Find("PartyPopup(Clone)"));
		Assert.False(Calendar.Instance().IsGamePaused);
		player.Wait(31);
		Assert.NotNull(player.Find("SocialPopup(Clone)"));
		Assert.Equal("50", Text("SocialPopup(Clone)/Option1/Cost"));
		int cost = int.Parse(Text("SocialPopup(Clone)/Option2/Cost"));
		// The social event's second option also varies between two prices, so it is parsed from
		// its label rather than fixed.
		Assert.Contains(cost, new[] { 100, 200 });

		player.Click("Toggle1");
		player.Click("Continue");
		player.Click("Credit");
		Assert.Equal("Credit", Text("PartyPayment(Clone)/Account"));
		// On a fresh game the credit account shows its full 1000 as available.
		Assert.Equal("1000", Text("PartyPayment(Clone)/Available"));
		player.Click("Pay");
		// The 50 paid for option 1 shows up as GetCredit's amount, and checking is left untouched.
		Assert.Equal(50, Manager.GetCredit());
		Assert.Same(AudioManager.Instance().clips[1], Camera.main.GetComponent<AudioSource>().clip);
		// The social event brings two guests, against 6 or 7 at the party, and plays clip 1.
		Assert.Equal(2, EventInterface.Instance().PotentialTenants.Length);
		Assert.NotNull(PartyNGUI.Instance());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void APickedCardMovesInWithItsDeposit()
	{
		NewGame();
		BuildHouse();
		ToPostParty();
		// The totals reflect BuildHouse's social room worth 3 and its single free three-star
		// bedroom.
		Assert.Equal("3", Text("PostParty(Clone)/SocialTotal"));
		Assert.Equal("1", Text("PostParty(Clone)/FreeThreeStar"));
		Assert.Equal(5, Host.SceneObjects().Count(g => g.GetComponent<TenantToggle>()));
		// The card is found through its Select button's parent, so this is a card that currently
		// offers Select.
		TenantToggle card = player.Find("TenantCard(Clone)/Select").transform.parent.GetComponent<TenantToggle>();
		tenant chosen = card.GetTenant();
		player.Click("TenantCard(Clone)/Select");
		Assert.True(card.IsSelected());
		// Picking a card uses up the only free bedroom, so the free count drops to 0 and every
		// other card's Select button is hidden.
		Assert.Equal("0", Text("PostParty(Clone)/FreeThreeStar"));
		Assert.Null(player.Find("TenantCard(Clone)/Select"));
		float checking = Manager.GetCheckingBalance();

		player.Click("Move In");
		Assert.Equal(new[] { chosen }, roster.Instance().tenants);
		// Moving in adds the 200 security deposit to checking.
		Assert.Equal(checking + 200, Manager.GetCheckingBalance());
		// The male count follows the chosen tenant's gender, so it is 1 or 0.
		Assert.Equal(chosen.GetGender == Gender.Male ? 1 : 0, roster.Instance().MaleResidents);
		Assert.Equal("200", Text("SecurityDeposit(Clone)/Deposit"));
		Assert.Equal("1", Text("SecurityDeposit(Clone)/Residents"));
		// The chosen tenant occupies the first owned bedroom, and exactly one Tenant object stays
		// in the scene.
		Assert.Equal(RoomState.Occupied, buildingInterface.Instance().bedroomsOwned[0].CurrentRoomState);
		Assert.Single(Host.SceneObjects(), g => g.name == "Tenant(Clone)");
		player.Click("SecurityDeposit(Clone)/OK");
		Assert.False(Calendar.Instance().IsGamePaused);
		Assert.Equal("1", Text("RoomsBar(Clone)/RoomsRented"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EachGuaranteedTenantIsDrawnForABedroomStillFree()
	{
		// Seed 5 makes the draw of guests repeatable, so the order of their bedroom requirements
		// can be asserted.
		NewGame(seed: 5);
		Build("0B21", "StraightTile(Clone)/Room Slot 2");
		Build("0B01", "StraightTile(Clone)/Room Slot 3");
		Build("0S03", "StraightTile(Clone)/Room Slot 4");
		player.Click("BuildCorner(Clone)/Corner");
		ToPostParty("Toggle2");
		Assert.Equal(6, EventInterface.Instance().potentialTenants.Length);
		// The first two drawn tenants have BedroomReq 1 and 3, in that order, one for each bedroom
		// built above.
		Assert.Equal(new[] { 1, 3 }, EventInterface.Instance().potentialTenants.Take(2).Select(t => t.BedroomReq));
	}

	[Fact]
	public void CardsFlipAndSkipMovesNobodyIn()
	{
		NewGame();
		BuildHouse();
		ToPostParty();
		// The first card is picked, then a second card is clicked. The click only flips that card
		// to its back side, which shows its credit score.
		player.Click("TenantCard(Clone)/Select");
		player.Click("TenantCard(Clone)#1");
		TenantToggle card = player.Find("TenantCard(Clone)#1").GetComponent<TenantToggle>();
		Assert.True(card.backSide.activeInHierarchy);
		Assert.False(card.frontSide.activeInHierarchy);
		Assert.Equal(card.GetTenant().CreditScore.ToString(), card.backSide.transform.Find("CreditScore").GetComponent<UILabel>().text);
		// Skip discards the pick: nobody moves in, the bedroom stays free and the game resumes.
		player.Click("Skip");
		Assert.Empty(roster.Instance().tenants);
		Assert.Null(player.Find("PostParty(Clone)"));
		Assert.Equal(RoomState.NotOccupied, buildingInterface.Instance().bedroomsOwned[0].CurrentRoomState);
		Assert.False(Calendar.Instance().IsGamePaused);
	}

	[Fact]
	public void OnlyCardsWhoseBedroomAndSocialNeedsAreMetCanBePicked()
	{
		NewGame();
		Build("0B01", "StraightTile(Clone)/Room Slot 2");
		player.Click("BuildCorner(Clone)/Corner");
		ToPostParty();
		// Null components are filtered out through Unity's bool conversion on objects, which
		// leaves only the cards.
		TenantToggle[] cards = Host.SceneObjects().Select(g => g.GetComponent<TenantToggle>()).Where(c => c).ToArray();
		Assert.Equal(5, cards.Length);
		// At least one card must fit, so the loop below checks both the shown and the hidden
		// outcome of the Select button.
		Assert.Contains(cards, c => c.GetTenant().BedroomReq == 1 && c.GetTenant().SocialReq == 0);
		// With only a 0B01 bedroom and no social room, a card offers Select exactly when its
		// BedroomReq is 1 and its SocialReq is 0.
		foreach (TenantToggle card in cards)
			Assert.Equal(card.GetTenant().BedroomReq == 1 && card.GetTenant().SocialReq == 0, card.selectBttn.activeInHierarchy);
	}

	[Fact]
	public void WithNobodyLeftToMoveInThePostPartyEventShowsTheFireCode()
	{
		NewGame();
		// An empty tenant array passed straight to the post event makes it show the fire-code
		// notice instead of the cards.
		EventInterface.Instance().potentialTenants = new tenant[0];
		EventInterface.Instance().DisplayEventGUI("Post", null);
		player.Frame();
		Assert.NotNull(player.Find("FireCode(Clone)"));
		Assert.Null(player.Find("PostParty(Clone)"));
		player.Click("FireCode(Clone)/OK");
		Assert.Null(player.Find("FireCode(Clone)"));
	}
}
