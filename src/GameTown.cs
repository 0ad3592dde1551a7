/*
 * Runs the town simulation and its UI from one Game component. SetupCivData builds every item into
 * civData, and the other methods read and change those shared counts. A purchase goes through
 * CanBuy, then Buy or Sell, then Pay, which refreshes the rows through UpdateAll. The do and tick
 * methods move resources, people and enemies between counts, and coroutines drive the ticker and
 * the notification badge. XP, gold, the goal and saved counts go through Saver, while crew, raid
 * and board data come from GameServer.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class Game : MonoBehaviour
{
	public GameObject PlusesMenu, TickerMenu, Panes, PopulationPurchaseRow, TradeTraderPurchaseRow, TradeHalfTimersPurchaseRow;
	public GameObject PurchaseRowBuildingPrefab, PurchaseRowUnitPrefab, PurchaseRowConquestPrefab, PurchaseRowIAPPrefab;
	public GameObject BuildingsPanePanel, PopulationPanePanel, ConquestPanePanel, WonderMenu, TradePanePanel, CrewPanePanel, UpgradesPanePanel;
	public GameObject PopulationCategories, BuildingCategories, NotInCrewCategories, InCrewCategories;
	public GameObject ProfileGoal, ProfileRateReward, ConquestRaidMenu, ConquestRaidRally;
	public Text ResourceTotals, TapBannerTitle, ResourceHappinessTitle, ProfileGoalText, ProfileHistoryText, ProfileLevel, NotificationBadge;
	public Text WonderProgress, ConquestSecondsText, TowerPrize, TowerTag, TowerBoard, PopupNameEntryText, PopupNameEntryPlaceholder;
	public Button ConquestPlunderButton, PopupButton0, PopupButton1;
	public InputField PopupNameEntry;
	public Image TowerIcon;
	public AudioSource MenuMusic;
	public RectTransform Backdrop, TheCanvasRect;
	public RectTransform[] BackdropForegrounds, BackdropMiddlegrounds, BackdropSkies;
	public Sprite PurchaseIconConquest, PurchaseIconTrade, PurchaseIconCrew, PurchaseIconUpgrade;
	public Sprite[] TradeIAPImages, CrewIcons;
	public AudioClip[] Songs;

	Menus Menu;
	GameObject LabourerRow;
	Text[] Pluses, TickerTexts;
	RectTransform[] PlusRects, TickerRects;
	public Dictionary<string, CivObj> civData;
	public (string name, float min)[] civSizes;
	public List<CivObj> resourceData, buildingData, upgradeData, unitData, sackable, lootable, killable, HaveTimers;
	public Dictionary<string, RowData> Rows;
	public List<RowData> IAPRows;
	public List<string> ProfileLog;
	public List<GameObject> People = new List<GameObject>();
	public Crew YourCrew;
	public PopulationClass population;
	public WonderClass wonder;
	public RaidingClass raiding;
	public TraderClass trader;
	public int[] IAPAmounts;
	public string CivName, ActivePane;
	public int CurrentGoal, PreviousSong, Increment = 1, PlusIndex, SeenLog, AsyncSessionRaidTime;
	public int TimeSinceLastCrewButton, LastConquestBoardUpdate, LastCareerBoardUpdate, LastTowerBoardUpdate, LastCrewChatUpdate, ConquestSecondsRemaining;
	public int SaveCounter, MasterCounter, TimeSinceLastAd, TimeSinceLastRewardedVideo, AsyncRaidDataGrabCounter, AsyncSessionRaidCounter, RaidButtonsActiveTime, PopulationLeaderboardCounter;
	public bool EnteringPopupName;
	public static float ReVerifySubtraction;

	// Text, trigger, text, trigger...
	static readonly string[] Goals = "Tap food,Tap,Build a tent,tent,Buy a citizen,unemployed,Train a farmer,farmer,Train a woodcutter,woodcutter,Build a barn,barn,Fill a store,Cap,Name your town,".Split(',');

	/// <summary>
	/// Sections split on ';' into "type:spec,spec". Each spec gets its type put in front, so
	/// "upgrade:standard metal 20" becomes CivObj("upgrade standard metal 20"). Ids must be unique,
	/// or ToDictionary throws.
	/// </summary>
	public virtual void SetupCivData()
	{
		civData = ("building:tent wood 2,barn wood 50,graveyard stone 20,field wood 10,wonder;resource:food,wood,stone,skins,herbs,ore,leather,metal," +
			"piety,corpses,graves;upgrade:standard metal 20,trade leather 20,crew stone 200,husbandry food 100;unit:unemployed food 20,farmer unemployed 1," +
			"woodcutter unemployed 1,miner unemployed 1,blacksmith unemployed 1,tanner unemployed 1,cleric unemployed 1,healer unemployed 1,totalSick," +
			"labourer unemployed 1,soldier unemployed 1 metal 2,dragon piety 500 metal 100,wolf,raider").Split(';')
			.SelectMany(type => type.Split(':')[1].Split(',').Select(spec => new CivObj(type.Split(':')[0] + " " + spec))).ToDictionary(elem => elem.id);
		// With entries enumerated in the order written, the first eight resources (food through
		// metal) share the barn's limit. Piety, corpses and graves stay uncapped, apart from the
		// graves storage set on the next line.
		foreach(var elem in civData.Values.Where(elem => elem.type == "resource").Take(8)) elem.storage = civData["barn"];
		civData["graves"].storage = civData["graveyard"];
		civData["field"].subType = "land";
		civData["wonder"].subType = "wonder";
		foreach(var id in "wonder piety corpses graves totalSick".Split(' ')) civData[id].safe = true;
		foreach(var id in "soldier dragon wolf raider".Split(' ')) civData[id].place = "party";
		civData["labourer"].place = "wonder";
		civData["wolf"].alignment = civData["raider"].alignment = "enemy";
		civData["soldier"].duration = 5;
		civData["soldier"].needs = civData["dragon"].needs = "standard";
		civData["dragon"].strength = 10;
		// Minimums must stay ascending, because UpdatePopulationUI takes the last size whose
		// minimum the population reaches.
		civSizes = new[] { ("Thorp", 0f), ("Hamlet", 20f), ("Village", 60f), ("Town", 200f), ("City", 1000f) };
	}

	public virtual void LocalizeCivData()
	{
		// Only the display name changes, and Loc.L gives back the id itself when no translation
		// exists.
		foreach(var elem in civData.Values) if(Settings.Language != "English") elem.name = Loc.L(elem.id);
	}

	public virtual void AddToRowDictionary(CivObj elem, GameObject row)
	{
		// The plus and minus listeners capture elem, so each row buys or sells its own item by
		// Increment.
		AddToRowDictionary(elem.id, row);
		var rowData = Rows[elem.id];
		rowData.Name.text = elem.name;
		rowData.Image.sprite = elem.image;
		rowData.PurchaseButtonP.onClick.AddListener(() => Buy(elem));
		rowData.PurchaseButtonN.onClick.AddListener(() => Sell(elem));
	}

	public virtual void AddToRowDictionary(string id, GameObject row)
	{
		row.name = id;
		// Renames the GameObject to the id and replaces any earlier entry for that id.
		Rows[id] = new RowData(row);
	}

	/// <summary>
	/// Also stores the total in population.current, which doMobs, CheckAsyncRaid and the banner
	/// read. Enemy units and totalSick are left out.
	/// </summary>
	public virtual float CountPopulation() => population.current = unitData.Sum(unit => unit.alignment == "player" && unit.id != "totalSick" ? unit.owned : 0);

	public virtual bool CanBuy(CivObj elem, float n)
	{
		// && binds tighter than ||. An upgrade is refused past one owned, and an item with needs
		// is refused while none of the needed item is owned.
		if(elem.type == "upgrade" && elem.owned + n > 1 || elem.needs != null && civData[elem.needs].owned == 0) return false;
		// The net change in people must fit two per tent. Units costing one unemployed add
		// nothing. With 3 tents (cap 6) and 6 people, a farmer passes, since 6 + 1×(1−1) = 6, but
		// an unemployed fails, since 7 > 6.
		if(elem.type == "unit" && CountPopulation() + n * (1 - elem.cost.GetValueOrDefault("unemployed")) > civData["tent"].owned * 2) return false;
		// Every cost must be covered n times over; a cost key missing from civData throws.
		return elem.cost.All(cost => civData[cost.Key].owned >= cost.Value * n);
	}

	public virtual void Pay(CivObj elem, float n)
	{
		// A negative n refunds the cost, which is how Sell returns resources.
		foreach(var cost in elem.cost) civData[cost.Key].owned -= cost.Value * n;
		UpdateAll();
	}

	public virtual void Buy(CivObj elem)
	{
		if(!CanBuy(elem, Increment)) return;
		// Untimed items arrive at once. Timed ones join the DurationQuantity queue, and the
		// countdown starts only when the queue was empty before: buying 10 soldiers into an empty
		// queue gives 10 == 10, so the timer is set to 5.
		if(!elem.HasTimer) elem.owned += Increment;
		else if((elem.DurationQuantity += Increment) == Increment) elem.timer = elem.duration;
		AddXP(Increment);
		TutorialTrigger(elem.id);
		// Payment is taken at purchase, even for queued units.
		Pay(elem, Increment);
	}

	public virtual void Sell(CivObj elem)
	{
		// Sells at most what is owned, so owned 3 with Increment 10 refunds 3 times the cost.
		// Queued units are not touched.
		var n = MathF.Min(Increment, elem.owned);
		elem.owned -= n;
		Pay(elem, -n);
	}

	public virtual void FinishPurchase(CivObj elem, float n)
	{
		elem.owned += n;
		// Moves n from the queue into owned and clears the countdown label.
		elem.DurationQuantity -= n;
		Rows[elem.id].Top.text = "";
	}

	/// <summary>
	/// Decrements before showing, so a timer of 5 displays "4s".
	/// </summary>
	public virtual void UpdateDurationCost(CivObj elem) => Rows[elem.id].Top.text = --elem.timer + "s";

	public virtual void Tap(string id)
	{
		// Adds one only below the storage limit, but the "+1" still flashes and the tutorial still
		// triggers.
		if(civData[id].owned < civData[id].limit()) civData[id].owned++;
		// Plus labels are reused round-robin; each shows for half a second.
		StartCoroutine(ShowPlus(Pluses[PlusIndex++ % Pluses.Length]));
		TutorialTrigger("Tap");
		UpdateResourceTotals();
		IEnumerator ShowPlus(Text plus)
		{
			plus.text = "+1";
			plus.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			plus.gameObject.SetActive(false);
		}
	}

	public virtual void paneSelect(string name)
	{
		ActivePane = name;
		// Only the pane whose GameObject name matches stays active.
		foreach(Transform pane in Panes.transform) pane.gameObject.SetActive(pane.gameObject.name == name);
		UpdateAll();
	}

	public virtual void ShowChild(GameObject container, int n)
	{
		var index = 0;
		// Activates only the nth child; an out-of-range n hides them all.
		foreach(Transform child in container.transform) child.gameObject.SetActive(index++ == n);
	}

	public virtual void ChangePopulationCategory(int n) => ShowChild(PopulationCategories, n);
	public virtual void ChangeBuildingCategory(int n) => ShowChild(BuildingCategories, n);
	public virtual void ChangeNotInCrewCategory(int n) => ShowChild(NotInCrewCategories, n);
	public virtual void ChangeInCrewCategory(int n) => ShowChild(InCrewCategories, n);
	public virtual void ChangeIncrement(int n) => Increment = n;

	public virtual void AdvanceGoal(int n)
	{
		Saver.Set("CurrentGoal", CurrentGoal = n);
		// There are 8 goals (text–trigger pairs); from n = 8 on, the goal panel stays hidden.
		ProfileGoal.SetActive(n < Goals.Length / 2);
		if(n < Goals.Length / 2) ProfileGoalText.text = Goals[n * 2];
		// Goal 7 has an empty trigger, so on reaching it the town-name popup is offered, with
		// CivNamePopup taking the answer.
		if(n == 7) Menu.Popup("Would you like to name your town?", "Sure!", "No", CivNamePopup);
	}

	public virtual void TutorialTrigger(string name)
	{
		// Only the current goal's trigger counts, so goals advance strictly in order: building a
		// barn early does nothing.
		if(CurrentGoal < Goals.Length / 2 && Goals[CurrentGoal * 2 + 1] == name) AdvanceGoal(CurrentGoal + 1);
	}

	public virtual IEnumerator TickerSlideIn()
	{
		// Never ends. `shown` counts the log entries already displayed, and the loop waits a frame
		// at a time until a new entry arrives.
		for(var shown = 0; ; shown++)
		{
			while(shown == ProfileLog.Count) yield return null;
			TickerTexts[0].text = ProfileLog[shown];
			TickerTexts[0].gameObject.SetActive(true);
			// Slides the text from the right edge to past the left edge at 160 units a frame; a
			// 1280-wide canvas takes 16 frames.
			for(var x = TheCanvasRect.sizeDelta.x; x > -TheCanvasRect.sizeDelta.x; x -= 160)
			{
				TickerRects[0].anchoredPosition.x = x;
				yield return null;
			}
		}
	}

	public virtual IEnumerator FlashNotifications()
	{
		while(true)
		{
			if(ActivePane == "profile") SeenLog = ProfileLog.Count;
			// Sets "!" only when the badge is empty, so it blinks every half second while unseen
			// entries remain.
			NotificationBadge.text = SeenLog < ProfileLog.Count && NotificationBadge.text == "" ? "!" : "";
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual void AddXP(int n)
	{
		Saver.Set("XP", Saver.GetInt("XP") + n);
		// Level is 1 + XP / 100 in integer division, so 250 XP shows "Level 3".
		ProfileLevel.text = "Level " + (1 + Saver.GetInt("XP") / 100);
	}

	public virtual void AddCurrency(int n)
	{
		// A negative n spends gold, and the file is written at once.
		Saver.Set("Gold", Saver.GetInt("Gold") + n);
		Saver.Save();
		UpdateResourceTotals();
	}

	public virtual void SaveGame()
	{
		// Each item is stored under its id as "owned timer queued".
		foreach(var elem in civData.Values) Saver.Set(elem.id, elem.owned + " " + elem.timer + " " + elem.DurationQuantity);
		Saver.Set("CivName", CivName);
		Saver.Set("PlayerName", Menus.PlayerName);
		Saver.Save();
		SaveCounter = 0;
	}

	public virtual void OpenGame()
	{
		foreach(var elem in civData.Values)
		{
			// Appending " 0 0 0" makes a missing key parse as three zeros, and an entry like "12 3
			// 4" still yields 12, 3 and 4 first.
			var saved = Array.ConvertAll((Saver.Get(elem.id) + " 0 0 0").Trim().Split(' '), float.Parse);
			// init clears timer and queue, so they are restored only after it.
			elem.init(saved[0]);
			elem.timer = saved[1];
			elem.DurationQuantity = saved[2];
		}
		CivName = Saver.Get("CivName");
		Menus.PlayerName = Saver.Get("PlayerName");
	}

	public virtual void AddCrewMenus()
	{
		foreach(var member in YourCrew.Members)
		{
			var row = Instantiate(PurchaseRowUnitPrefab);
			row.transform.parent = CrewPanePanel.transform;
			// Crew rows are keyed "Crew" plus the member name, which AddCrewKickButtons looks up.
			AddToRowDictionary("Crew" + member, row);
			Rows["Crew" + member].Name.text = member;
		}
	}

	public virtual void AddCrewKickButtons()
	{
		foreach(var member in YourCrew.Members)
			Rows["Crew" + member].PurchaseButtonN.onClick.AddListener(() => {
				// Kicking works only once the crew upgrade is owned, and the row hides when the
				// server reports the kick succeeded.
				if(civData["crew"].owned > 0) Rows["Crew" + member].Row.SetActive(!GameServer.Kick(YourCrew.Tag, member));
			});
	}

	public virtual void CrewPutTurnOffline() => GameServer.Online.Remove(Menus.PlayerName);
	public virtual void CrewUpdateConquestSecondsRemaining() => ConquestSecondsText.text = ConquestSecondsRemaining > 0 ? ConquestSecondsRemaining + "s" : "";

	public virtual void Produce(string worker, string resource, float rate, string extra)
	{
		// Output is worker count × rate, plus a quarter of the worker count as a by-product. 8
		// farmers with husbandry 1 give 24 food and 2 herbs. No storage limit applies here.
		civData[resource].owned += civData[worker].owned * rate;
		civData[extra].owned += civData[worker].owned / 4;
	}

	public virtual void Refine(string worker, string from, string to)
	{
		// One unit per worker, limited to whole input units: 5 blacksmiths and 3.7 ore make 3
		// metal.
		var made = MathF.Min(civData[worker].owned, MathF.Floor(civData[from].owned));
		civData[from].owned -= made;
		civData[to].owned += made;
	}

	/// <summary>
	/// Each field adds one more food on top of the farmers.
	/// </summary>
	public virtual void doFarmers() { Produce("farmer", "food", 2 + civData["husbandry"].owned, "herbs"); civData["food"].owned += civData["field"].owned; }
	public virtual void doWoodcutters() => Produce("woodcutter", "wood", 1, "skins");
	public virtual void doMiners() => Produce("miner", "stone", 1, "ore");
	public virtual void doBlacksmiths() => Refine("blacksmith", "ore", "metal");
	public virtual void doTanners() => Refine("tanner", "skins", "leather");
	public virtual void doClerics() => civData["piety"].owned += civData["cleric"].owned;

	public virtual void DoStarve()
	{
		// Each person eats one food. A shortfall zeroes food and deals 1 damage to the killable
		// units.
		if((civData["food"].owned -= CountPopulation()) >= 0) return;
		civData["food"].owned = 0;
		Wound(killable, 1);
	}

	public virtual void doMobs()
	{
		// A 1-in-300 chance per call once 10 or more people live here; 25 people bring Ceil(2.5) =
		// 3 wolves.
		if(population.current >= 10 && Random.Range(0, 300) == 0) civData["wolf"].owned += Mathf.Ceil(population.current / 10);
	}

	public virtual void Wound(List<CivObj> units, float damage)
	{
		foreach(var unit in units)
		{
			// Damage is spent in list order, killing floor(damage / strength) capped by owned, and
			// the rest carries on. Damage 25 against 2 dragons (strength 10), then soldiers, kills
			// both dragons and leaves 5.
			var dead = MathF.Min(unit.owned, MathF.Floor(damage / unit.strength));
			damage -= dead * unit.strength;
			unit.owned -= dead;
			// Player deaths become corpses, which doCorpses turns into sickness.
			if(unit.alignment == "player") civData["corpses"].owned += dead;
		}
	}

	public virtual List<CivObj> Party(string place, string side) => unitData.FindAll(unit => unit.place == place && unit.alignment == side);
	public virtual float Strength(string place, string side) => Party(place, side).Sum(unit => unit.owned * unit.strength);

	public virtual void doRaid(string place, string side, string other)
	{
		// Both strengths are taken before any wounds, so the two sides strike at once.
		var attack = Strength(place, other);
		var defence = Strength(place, side);
		if(attack == 0) return;
		Wound(Party(place, side), attack);
		Wound(Party(place, other), defence);
		// An undefended place is sacked. The attackers hurt the town, take a floored tenth of each
		// lootable and one of the first sackable item in stock, then vanish.
		if(defence == 0)
		{
			Wound(killable, attack);
			lootable.ForEach(elem => elem.owned -= MathF.Floor(elem.owned / 10));
			foreach(var elem in sackable.Where(elem => elem.owned > 0).Take(1)) elem.owned--;
			Party(place, other).ForEach(unit => unit.owned = 0);
			ProfileLog.Add("Raiders sacked the town.");
		}
		else if(Strength(place, other) == 0) raiding.plunder += attack * 10;
	}

	public virtual void Plunder()
	{
		// The whole plunder amount goes to each lootable resource, not split between them.
		lootable.ForEach(elem => elem.owned += raiding.plunder);
		raiding.plunder = 0;
		UpdateAll();
	}

	public virtual void CreateSprites()
	{
		// The loop step parents each new Person, just inserted at the front, to Backdrop. Sprites
		// stop at ten even for larger towns.
		for(; People.Count < MathF.Min(CountPopulation(), 10); People[0].transform.parent = Backdrop) People.Insert(0, new GameObject("Person").AddComponent(typeof(Image)).gameObject);
	}

	public virtual void KillSprites()
	{
		// Removes from the front until no more sprites than people remain; the objects are only
		// detached.
		for(; People.Count > CountPopulation(); People.RemoveAt(0)) People[0].transform.parent = null;
	}

	public virtual void doGraveyards()
	{
		// Buries as many corpses as free graves allow. With 2 graveyards (limit 10), 7 graves and
		// 5 corpses, 3 are buried.
		var buried = MathF.Min(civData["corpses"].owned, civData["graves"].limit() - civData["graves"].owned);
		civData["corpses"].owned -= buried;
		civData["graves"].owned += buried;
	}

	public virtual void doHealers()
	{
		// Each healer cures one sick person per call, using one whole herb.
		var cured = MathF.Min(civData["healer"].owned, MathF.Min(civData["totalSick"].owned, MathF.Floor(civData["herbs"].owned)));
		civData["totalSick"].owned -= cured;
		civData["herbs"].owned -= cured;
	}

	public virtual void doCorpses()
	{
		var sick = civData["totalSick"];
		// Every corpse adds a sick person, capped at the population.
		sick.owned = MathF.Min(sick.owned + civData["corpses"].owned, CountPopulation());
		// Sick people beyond the healer count die this call: 6 sick with 2 healers deal 4 damage
		// and leave 2 sick.
		var dying = sick.owned - civData["healer"].owned;
		if(dying <= 0) return;
		Wound(killable, dying);
		sick.owned -= dying;
	}

	public virtual void doLabourers()
	{
		// Each labourer adds one progress point. Every 1000 points builds one wonder and the
		// remainder carries over, so 990 + 25 leaves 15. At most one wonder is built per call.
		if((wonder.progress += civData["labourer"].owned) < 1000) return;
		wonder.progress -= 1000;
		civData["wonder"].owned++;
	}

	public virtual int TotalWonders() => (int) civData["wonder"].owned;

	public virtual void tickTraders()
	{
		// The trader row and its listener are made once; later calls reuse them.
		if(trader.Row == null) (trader.Row = new RowData(TradeTraderPurchaseRow)).PurchaseButtonP.onClick.AddListener(() => {
			if(Saver.GetInt("Gold") < 10) return;
			AddCurrency(-10);
			trader.resource.owned += 100;
		});
		// With the trade upgrade, each call has a 1-in-30 chance to toggle the trader: it arrives
		// offering a random lootable resource, or leaves.
		if(civData["trade"].owned > 0 && Random.Range(0, 30) == 0) trader.resource = trader.resource == null ? lootable[Random.Range(0, lootable.Count)] : null;
		TradeTraderPurchaseRow.SetActive(trader.resource != null);
		if(trader.resource != null) trader.Row.Name.text = "100 " + trader.resource.name + " for 10 Gold";
	}

	/// <summary>
	/// Int Range excludes the maximum, so raids land between 60 and 899.
	/// </summary>
	public virtual void ScheduleAsyncSessionRaid() => AsyncSessionRaidTime = Random.Range(60, 900);

	public virtual IEnumerator CheckAsyncRaid(bool now)
	{
		// Unless forced, it runs only when the session counter equals the scheduled time exactly.
		if(!now && AsyncSessionRaidCounter != AsyncSessionRaidTime) yield break;
		civData["raider"].owned += GameServer.Raid((int) population.current);
		ProfileLog.Add("Raiders attack!");
	}

	public virtual void UpdateAll()
	{
		UpdateResourceTotals();
		UpdateUpgrades();
		UpdateBuildingRows();
		UpdatePopulationUI();
	}

	public virtual void UpdateRows(List<CivObj> items)
	{
		foreach(var elem in items)
			if(Rows.TryGetValue(elem.id, out var row))
			{
				// Shows floored owned plus any queued count, such as "12 +5".
				row.Value.text = MathF.Floor(elem.owned) + (elem.DurationQuantity > 0 ? " +" + elem.DurationQuantity : "");
				// Costs are multiplied by Increment, so they match what one press costs.
				row.PurchaseValuePText.text = string.Join(", ", elem.cost.Select(cost => cost.Value * Increment + " " + civData[cost.Key].name));
				row.PurchaseButtonP.interactable = CanBuy(elem, Increment);
				row.PurchaseButtonN.interactable = elem.owned > 0;
			}
	}

	public virtual void UpdateResourceTotals()
	{
		// Stored resources show their cap, such as "food 150/600".
		ResourceTotals.text = "Gold " + Saver.GetInt("Gold") + string.Concat(resourceData.Select(elem =>
			", " + elem.name + " " + MathF.Floor(elem.owned) + (elem.storage != null ? "/" + elem.limit() : "")));
	}

	public virtual void UpdateUpgrades() => UpdateRows(upgradeData);
	public virtual void UpdateBuildingRows() => UpdateRows(buildingData);

	public virtual void UpdatePopulationUI()
	{
		UpdateRows(unitData);
		CreateSprites();
		// CreateSprites recounts the population first, so the banner is current. Thorp's 0 minimum
		// matches any count, and 250 people read as Town.
		TapBannerTitle.text = CivName + ", " + civSizes.Last(size => population.current >= size.min).name + " (" + population.current + ")";
	}

	public virtual void UpdateRaidMenu()
	{
		ConquestRaidMenu.SetActive(Strength("party", "enemy") > 0);
		// The plunder button's parent shows only while plunder waits.
		ConquestPlunderButton.transform.parent.gameObject.SetActive(raiding.plunder > 0);
	}

	/// <summary>
	/// Progress runs to 1000, so dividing by 10 gives a percentage: 455 shows "45.5%".
	/// </summary>
	public virtual void UpdateWonder() => WonderProgress.text = wonder.progress / 10 + "%, " + TotalWonders() + " built";

	public virtual void UpdateTower()
	{
		// The board is fetched only when the counter is a multiple of 60, including 0.
		if(LastTowerBoardUpdate % 60 == 0) TowerBoard.text = GameServer.Tower();
	}
}
