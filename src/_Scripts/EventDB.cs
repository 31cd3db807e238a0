/*
 * Holds the catalogue of parties and social events the game can offer, built once in Start from
 * textures under Resources, and hands out options either picked at random or looked up by name.
 * The random pickers redraw until an option fits the current month and day and differs from the
 * last one they returned, then stamp a tier, cost and happiness change onto it. Options are shared
 * objects kept in the lists, so each tier or cost set here is written into the catalogue entry
 * itself and is seen by any caller already holding that option. The first instance to run Start
 * becomes the one Instance returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventDB : MonoBehaviour 
{
    /// <summary>
    /// Set by the first EventDB whose Start runs; later instances leave it alone, and Instance
    /// returns null until some Start has run.
    /// </summary>
    [DoNotSerialize]
    private static EventDB mInst;
    /// <summary>
    /// A position in these lists is what prevSocialIndex and prevPartyIndex remember, so the order
    /// in which entries are added sets their indices.
    /// </summary>
    private List<SocialOption> socialOptions = new List<SocialOption>();
    private List<EventOption> partyOptions = new List<EventOption>();

    /// <summary>
    /// These are defaults that Inspector values can replace; the pickers and the SetTier methods
    /// read the fields each time they are called, so a change applies from the next call.
    /// </summary>
    public int lowTierPartyCost = 150;
    public int midTierPartyCost = 250;
    public int highTierPartyCost = 350;
    public int lowTierSocCost = 50;
    public int midTierSocCost = 100;
    public int highTierSocCost = 200;
    public int lowTierPartyHappiness = 10;
    public int midTierPartyHappiness = 20;
    public int highTierPartyHappiness = 30;
    /// <summary>
    /// A dated option qualifies when the current day is within this many days of its required day,
    /// on either side and inclusive: with 4, an option on day 25 is offered from day 21 to day 29.
    /// </summary>
    int eventDayTolerance = 4;

    /// <summary>
    /// Index of the last option each picker returned; Start sets both to -1, which matches no
    /// index, so the first pick of each kind has no repeat limit.
    /// </summary>
    private int prevPartyIndex;
    private int prevSocialIndex;

    public static EventDB Instance()
    {
        return mInst;
    }

	// Use this for initialization
	void Start () 
    {
        if (!mInst)
            mInst = this;
        prevSocialIndex = -1;
        prevPartyIndex = -1;
        // Both lists must be filled here before any picker or lookup runs; a name lookup made
        // earlier scans an empty list, logs a warning and returns null.
        InitSocialOptions();
        InitPartyOptions();
	}

    //Initializes the list of Social event options with all possible social events
    void InitSocialOptions()
    {
        // Each option gets a name, a labelled texture and a no-label texture; a path that fails to
        // load, or loads something that is not a Texture, leaves that texture null through the as
        // cast.
        SocialOption option1 = new SocialOption("Movie Night",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_movie") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_movieno") as Texture);
        socialOptions.Add(option1);

        SocialOption option2 = new SocialOption("Game Night",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_game") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_gameno") as Texture);
        socialOptions.Add(option2);

        SocialOption option3 = new SocialOption("Pancake Breakfast",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_pancake") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_pancakeno") as Texture);
        socialOptions.Add(option3);

        SocialOption option4 = new SocialOption("Canned Food Drive",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_fooddrive") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_fooddriveno") as Texture);
        socialOptions.Add(option4);

        SocialOption option5 = new SocialOption("Walk-a-Thon",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_walkathon") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_walkathonno") as Texture);
        socialOptions.Add(option5);

        SocialOption option6 = new SocialOption("Open House",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_openhouse") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_openhouseno") as Texture);
        socialOptions.Add(option6);

        SocialOption option7 = new SocialOption("Football Tailgate",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_tailgate") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_tailgateno") as Texture);
        socialOptions.Add(option7);

        SocialOption option8 = new SocialOption("Karaoke Night",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_karaoke") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_karaokeno") as Texture);
        socialOptions.Add(option8);

        SocialOption option9 = new SocialOption("Spaghetti Dinner",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_spagdinner") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_spagdinnerno") as Texture);
        socialOptions.Add(option9);

        SocialOption option10 = new SocialOption("Battle Of The Bands",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_battlebands") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_battlebandsno") as Texture);
        socialOptions.Add(option10);


        SocialOption option19 = new SocialOption("Bake Sale",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_bakesale") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_bakesaleno") as Texture);
        socialOptions.Add(option19);

        SocialOption option20 = new SocialOption("Yard Sale",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_yardsale") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_yardsaleno") as Texture);
        socialOptions.Add(option20);

        SocialOption option21 = new SocialOption("Murder Mystery Dinner",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_murdermystery") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_murdermysteryno") as Texture);
        socialOptions.Add(option21);


        //Specific to Month
        SocialOption option11 = new SocialOption("Pumpkin Decorating",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_pumpkindecor") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_pumpkindecorno") as Texture,
                                                    Month.October);
        socialOptions.Add(option11);

        // With November and day 22, and a tolerance of 4, this passes the day test only from
        // November 18 to November 26.
        SocialOption option16 = new SocialOption("Thanksgiving Dinner",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_thanksgiving") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_thanksgivingno") as Texture,
                                                    Month.November,
                                                    22);
        socialOptions.Add(option16);

        SocialOption option23 = new SocialOption("Roller Skating",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_discoroller") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_discorollerno") as Texture);
        socialOptions.Add(option23);

        SocialOption option24 = new SocialOption("Homecoming Float Building",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_float") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_floatno") as Texture);
        socialOptions.Add(option24);

        SocialOption option25 = new SocialOption("Ice Cream Social",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_icecream") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_icecreamno") as Texture);
        socialOptions.Add(option25);

        SocialOption option26 = new SocialOption("Open Mic Night",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_openmic") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_openmicno") as Texture);
        socialOptions.Add(option26);

        SocialOption option27 = new SocialOption("Mock Rock",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_mockrock") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_mockrockno") as Texture);
        socialOptions.Add(option27);
    }

    //Initializes the list of Event options with all possible parties
    void InitPartyOptions()
    {
        // Party options are built in the same way as social ones; the forms with a fourth and
        // fifth argument add a required month and day.
        EventOption option1 = new EventOption("Birthday",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_birthday") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_birthdayno") as Texture);
        partyOptions.Add(option1);

        EventOption option2 = new EventOption("Black Light",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_blacklight") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_blacklightno") as Texture);
        partyOptions.Add(option2);

        EventOption option3 = new EventOption("Block",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_block") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_blockno") as Texture);
        partyOptions.Add(option3);

        // Day 5 with a tolerance of 4 makes this a candidate from May 1 to May 9.
        EventOption option4 = new EventOption("Cinco de Mayo",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_cincodemayo") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_cincodemayono") as Texture,
                                                    Month.May,
                                                    5);
        partyOptions.Add(option4);

        EventOption option5 = new EventOption("Costume",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_costume") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_costumeno") as Texture);
        partyOptions.Add(option5);

        EventOption option7 = new EventOption("Foam",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_foam") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_foamno") as Texture);
        partyOptions.Add(option7);

        // Day 26 with a tolerance of 4 makes this a candidate from October 22 to October 30.
        EventOption option8 = new EventOption("Halloween",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_halloween") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_halloweenno") as Texture,
                                                    Month.October,
                                                    26);
        partyOptions.Add(option8);

        EventOption option9 = new EventOption("Pool",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_pool") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_poolno") as Texture);
        partyOptions.Add(option9);


        EventOption option13 = new EventOption("Black Tie",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_blacktie") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_blacktieno") as Texture);
        partyOptions.Add(option13);

        EventOption option14 = new EventOption("Toga",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_toga") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_togano") as Texture);
        partyOptions.Add(option14);

        EventOption option16 = new EventOption("White-Tee",
                                                    Resources.Load("Graphics/Events/EventLabels/partylabel_whiteshirt") as Texture,
                                                    Resources.Load("Graphics/Events/EventNOLabels/partylabel_whiteshirtno") as Texture);
        partyOptions.Add(option16);


        //Specific to Month
        EventOption option17 = new EventOption("School Year-End",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_schoolend") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_schoolendno") as Texture,
                                                        Month.May);
        partyOptions.Add(option17);

        EventOption option18 = new EventOption("Semester Kick Off",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_schoolkickoff") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_schoolkickoffno") as Texture,
                                                        Month.August);
        partyOptions.Add(option18);

        // A candidate on any day in December, alongside Christmas from December 21 to 29.
        EventOption option21 = new EventOption("End of Semester",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_semesterend") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_semesterendno") as Texture,
                                                        Month.December);
        partyOptions.Add(option21);
        

        EventOption option22 = new EventOption("Hawaiian Luau",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_luau") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_luauno") as Texture);
        partyOptions.Add(option22);

        // Given a month but no day, so this is a candidate throughout February.
        EventOption option24 = new EventOption("Super Bowl",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_superbowl") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_superbowlno") as Texture,
                                                        Month.February);
        partyOptions.Add(option24);

        EventOption option25 = new EventOption("Stop Light",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_stoplight") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_stoplightno") as Texture);
        partyOptions.Add(option25);

        EventOption option26 = new EventOption("Pajama",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_pajama") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_pajamano") as Texture);
        partyOptions.Add(option26);

        EventOption option28 = new EventOption("Christmas",
                                                        Resources.Load("Graphics/Events/EventLabels/partylabel_christmas") as Texture,
                                                        Resources.Load("Graphics/Events/EventNOLabels/partylabel_christmasno") as Texture,
                                                        Month.December,
                                                        25);
        partyOptions.Add(option28);
    }

    //Returns a random Social event option from the list
    public SocialOption GetRandomSocialOption(Month currentMonth, int currentDay, TierType tier)
    {
        // Rejection sampling: it draws uniformly from all options and retries until one passes the
        // month, day and no-repeat tests, so every qualifying option other than the previous pick
        // is equally likely.
        int socialIndex = -1;
        SocialOption option = null;
        while (true)
        {
            // Integer Random.Range excludes the upper bound, so socialIndex runs from 0 to Count -
            // 1.
            socialIndex = Random.Range(0, socialOptions.Count);
            // On November 20 Thanksgiving passes, since |22 - 20| = 2 is within 4; on November 27
            // it fails, since |22 - 27| = 5; Pumpkin Decorating fails in any month but October.
            option = socialOptions[socialIndex];
            //if there is no month requirement OR it is the current month, AND there is no day requirement OR it is within the acceptable range of days,
            //and if its not the same as the previous event
            if ((option.requiredMonth == Month.all || option.requiredMonth == currentMonth)
                && (option.requiredDay == -1 || (Mathf.Abs(option.requiredDay - currentDay) <= eventDayTolerance))
                && socialIndex != prevSocialIndex)
            {
                // The loop exits only here, so the chosen index has passed all three tests.
                break;
            }
        }
        // The tier sets cost and happiness on the shared catalogue entry; for example, med gives
        // cost 100 and happiness 20 with the default values. A TierType outside these three cases
        // leaves both as the last call set them.
        switch(tier)
        {
            case TierType.low:
                option.Cost = lowTierSocCost;
                option.HappinessChange = lowTierPartyHappiness;
                break;
            case TierType.med:
                option.Cost = midTierSocCost;
                option.HappinessChange = midTierPartyHappiness;
                break;
            case TierType.high:
                option.Cost = highTierSocCost;
                option.HappinessChange = highTierPartyHappiness;
                break;
        }
        option.Tier = tier;
        // Stored only after a pick succeeds, so the next call turns this index away even if the
        // month or day has changed.
        prevSocialIndex = socialIndex;
        return option;
    }

    //Returns a random Event option from the list
    public EventOption GetRandomPartyOption(Month currentMonth, int currentDay, TierType tier)
    {
        // Uses the same redraw-until-valid selection as GetRandomSocialOption, over partyOptions
        // with its own prevPartyIndex, so repeats of parties and of social events are tracked
        // separately.
        int partyIndex = -1;
        EventOption option = null;
        while(true)
        {
            // On December 23 Christmas (gap 2) and End of Semester both qualify along with every
            // undated party; on December 30 Christmas drops out because the gap is 5.
            partyIndex = Random.Range(0, partyOptions.Count);
            option = partyOptions[partyIndex];
            //if there is no month requirement OR it is the current month, AND there is no day requirement OR it is within the acceptable range of days,
            //and if its not the same as the previous event
            if ((option.requiredMonth == Month.all || option.requiredMonth == currentMonth)
                && (option.requiredDay == -1 || (Mathf.Abs(option.requiredDay - currentDay) <= eventDayTolerance))
                && partyIndex != prevPartyIndex)
            {
                break;
            }
        }
        // Party costs come from the party fields: low 150, med 250 and high 350 by default, with
        // happiness 10, 20 and 30.
        switch (tier)
        {
            case TierType.low:
                option.Cost = lowTierPartyCost;
                option.HappinessChange = lowTierPartyHappiness;
                break;
            case TierType.med:
                option.Cost = midTierPartyCost;
                option.HappinessChange = midTierPartyHappiness;
                break;
            case TierType.high:
                option.Cost = highTierPartyCost;
                option.HappinessChange = highTierPartyHappiness;
                break;
        }
        option.Tier = tier;
        // Stored only once the choice is made, so the following party pick can never return this
        // same index.
        prevPartyIndex = partyIndex;
        return option;
    }

    //Returns the Event 'Party' option with the exact matching name
    public EventOption GetPartyEventOption(string name)
    {
        // A linear scan that returns the first entry whose Name exactly equals name; the result is
        // the shared catalogue entry and carries whatever tier and cost were last stamped on it.
        foreach(EventOption event1 in partyOptions)
        {
            if(event1.Name == name)
            {
                return event1;
            }
        }
        // A missing name logs a warning and returns null, so callers must check the result before
        // using it.
        Debug.LogWarning("Party event could not be found");
        return null;
    }

    //Returns the Event 'Social' option with the exact matching name
    public SocialOption GetSocialEventOption(string name)
    {
        // The same exact-match scan over socialOptions: "Movie Night" finds the first social
        // entry, while "movie night" finds nothing.
        foreach(SocialOption social in socialOptions)
        {
            if(social.Name == name)
            {
                return social;
            }
        }
        Debug.LogWarning("Social event could not be found");
        return null;
    }

    //Sets the party tier for each event
    public void SetPartyTier(List<EventOption> parties)
    {
        // The list needs at least two entries: index 0 always becomes low tier and index 1 becomes
        // med or high, while entries past index 1 are not touched. These are the same shared
        // objects, so the stamped values stay on the catalogue entries.
        parties[0].Tier = TierType.low;
        parties[0].Cost = lowTierPartyCost;
        parties[0].HappinessChange = lowTierPartyHappiness;
        // Integer Random.Range(0, 2) gives 0 or 1, so med and high each have an even chance for
        // the second party.
        int higherTier = Random.Range(0, 2);
        if (higherTier == 0)
        {
            parties[1].Tier = TierType.med;
            parties[1].Cost = midTierPartyCost;
            parties[1].HappinessChange = midTierPartyHappiness;
        }
        else
        {
            parties[1].Tier = TierType.high;
            parties[1].Cost = highTierPartyCost;
            parties[1].HappinessChange = highTierPartyHappiness;
        }
    }

    //Sets the social tier for each event
    public void SetSocialTier(List<SocialOption> parties)
    {
        // The social counterpart of SetPartyTier: with the defaults, index 0 costs 50 with
        // happiness 10, and index 1 costs 100 with happiness 20 or 200 with happiness 30.
        parties[0].Tier = TierType.low;
        parties[0].Cost = lowTierSocCost;
        parties[0].HappinessChange = lowTierPartyHappiness;
        // Again 0 or 1 with equal chance, deciding between med and high for the second social
        // event.
        int higherTier = Random.Range(0, 2);
        if (higherTier == 0)
        {
            parties[1].Tier = TierType.med;
            parties[1].Cost = midTierSocCost;
            parties[1].HappinessChange = midTierPartyHappiness;
        }
        else
        {
            parties[1].Tier = TierType.high;
            parties[1].Cost = highTierSocCost;
            parties[1].HappinessChange = highTierPartyHappiness;
        }
    }
}
