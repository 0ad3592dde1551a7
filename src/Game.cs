/*
 * Sets up the game scene at launch and then runs the one-second simulation loop that drives it.
 * Start builds and localizes civData, sorts its entries into typed lists, creates a UI row for
 * each entry in the Rows dictionary keyed by id, adds the shop rows, then either starts a new game
 * with a naming popup or opens a save. It then lays out the backdrop layers and starts TickCiv.
 * Each pass of TickCiv runs timers, production, deaths, raids, resource caps, UI refresh,
 * counters, autosave and remote tuning values. The naming methods chain popups, and the
 * EnteringName and EnteringCivName polling coroutines share the EnteringPopupName flag with the
 * confirm methods that stop them.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Rows and typed lists are built from civData, so SetupCivData and LocalizeCivData must run
	/// first. TickCiv is started last, after every list and row it reads exists.
	/// </summary>
	public virtual void Start()
	{
		//useful
		Menu = GetComponent<Menus>();
		//create data
		SetupCivData();
		//language
		LocalizeCivData();
		//populate other resources
		YourCrew = new Crew();
		//create classes
		population = new PopulationClass();
		wonder = new WonderClass();
		raiding = new RaidingClass();
		trader = new TraderClass();

		//populate arrays
		PlusesMenu.SetActive(true);
		// Pluses and PlusRects are parallel arrays: index i in both is the i-th child of
		// PlusesMenu in hierarchy order. The menu is left active while each child starts hidden.
		Pluses = new Text[PlusesMenu.transform.childCount];
		PlusRects = new RectTransform[PlusesMenu.transform.childCount];
		var index = 0;
		foreach(Transform child in PlusesMenu.transform)
		{
			Pluses[index] = child.gameObject.GetComponent<Text>();
			PlusRects[index] = child.gameObject.GetComponent<RectTransform>();
			child.gameObject.SetActive(false);
			index++;
		}
		// index is reset so the ticker arrays also fill from 0, with the same parallel layout as
		// the plus arrays.
		index = 0;
		TickerMenu.SetActive(true);
		TickerTexts = new Text[TickerMenu.transform.childCount];
		TickerRects = new RectTransform[TickerMenu.transform.childCount];
		foreach(Transform child in TickerMenu.transform)
		{
			TickerTexts[index] = child.gameObject.GetComponent<Text>();
			TickerRects[index] = child.gameObject.GetComponent<RectTransform>();
			child.gameObject.SetActive(false);
			index++;
		}
		//resource lists
		resourceData = new List<CivObj>();
		buildingData = new List<CivObj>();
		upgradeData = new List<CivObj>();
		unitData = new List<CivObj>();
		sackable = new List<CivObj>();
		lootable = new List<CivObj>();
		killable = new List<CivObj>();
		HaveTimers = new List<CivObj>();
		// One entry can land in several lists, e.g. a vulnerable building goes into both
		// buildingData and sackable. A missing image is loaded from Resources at the path type
		// plus id, e.g. type "unit" and id "cleric" gives "unitcleric", and is set only if a
		// Sprite is found there.
		foreach(var key in civData.Keys)
		{
			if(civData[key].type == "resource") resourceData.Add(civData[key]);
			if(civData[key].type == "building") buildingData.Add(civData[key]);
			else if(civData[key].type == "upgrade") upgradeData.Add(civData[key]);
			if(civData[key].type == "unit") unitData.Add(civData[key]);
			if(civData[key].type == "building" && civData[key].vulnerable()) sackable.Add(civData[key]);
			if(civData[key].type == "resource" && civData[key].vulnerable()) lootable.Add(civData[key]);
			if(civData[key].type == "unit" && civData[key].vulnerable()) killable.Add(civData[key]);
			if(civData[key].HasTimer) HaveTimers.Add(civData[key]);
			if(civData[key].image == null)
			{
				var potentialSprite = Resources.Load(civData[key].type + civData[key].id, typeof(Sprite)) as Sprite;
				if(potentialSprite != null) civData[key].image = potentialSprite;
			}
		}
		//create rows
		Rows = new Dictionary<string, RowData>();
		// The unemployed entry uses a row already in the scene rather than a prefab copy. The
		// home-unit loop below skips that id, so it gets only this row.
		AddToRowDictionary(civData["unemployed"], PopulationPurchaseRow);
		foreach(CivObj elem in buildingData)
			if(elem.subType == "normal" || elem.subType == "land")
			{
				var row = Instantiate(PurchaseRowBuildingPrefab);
				row.transform.parent = BuildingsPanePanel.transform;
				AddToRowDictionary(elem, row);
			}
		foreach(CivObj elem in unitData)
			if(elem.place == "home" && elem.id != "unemployed" && elem.id != "totalSick" && elem.id != "cat")
			{
				var row = Instantiate(PurchaseRowUnitPrefab);
				row.transform.parent = PopulationPanePanel.transform;
				AddToRowDictionary(elem, row);
			}
		foreach(CivObj elem in unitData)
			if(elem.place == "party" && elem.alignment == "player")
			{
				var row = Instantiate(PurchaseRowConquestPrefab);
				row.transform.parent = ConquestPanePanel.transform;
				// Each generated conquest row is placed a fixed count before the end of the pane,
				// so the children already at the bottom of the pane stay after the generated rows.
				row.transform.SetSiblingIndex(ConquestPanePanel.transform.childCount - 5);
				AddToRowDictionary(elem, row);
				// The dragon row is listed, but its PurchaseButtonN is hidden.
				if(elem.id == "dragon") Rows[elem.id].PurchaseButtonN.gameObject.SetActive(false);
			}
		foreach(CivObj elem in unitData)
			if(elem.place == "wonder")
			{
				var row = Instantiate(PurchaseRowUnitPrefab);
				row.transform.parent = WonderMenu.transform;
				// Index 2 keeps each wonder row after the first two children of WonderMenu. If
				// several units have place "wonder", LabourerRow holds the last one created.
				row.transform.SetSiblingIndex(2);
				AddToRowDictionary(elem, row);
				LabourerRow = row;
			}
		// Every upgrade row turns on its icon and P value text. The id picks both the icon sprite
		// and the pane the row is parented to, with UpgradesPanePanel as the fallback.
		foreach(CivObj elem in upgradeData)
		{
			var row = Instantiate(PurchaseRowBuildingPrefab);
			AddToRowDictionary(elem, row);
			Rows[elem.id].PurchaseButtonIcon.gameObject.SetActive(true);
			Rows[elem.id].PurchaseValuePText.gameObject.SetActive(true);
			if(elem.id == "standard")
			{
				Rows[elem.id].PurchaseButtonIcon.sprite = PurchaseIconConquest;
				row.transform.parent = ConquestPanePanel.transform;
			}
			else if(elem.id == "trade")
			{
				Rows[elem.id].PurchaseButtonIcon.sprite = PurchaseIconTrade;
				row.transform.parent = TradePanePanel.transform;
			}
			else if(elem.id == "crew")
			{
				Rows[elem.id].PurchaseButtonIcon.sprite = PurchaseIconCrew;
				row.transform.parent = CrewPanePanel.transform;
			}
			else
			{
				Rows[elem.id].PurchaseButtonIcon.sprite = PurchaseIconUpgrade;
				row.transform.parent = UpgradesPanePanel.transform;
			}
		}
		//populate stuff
		AddCrewMenus();
		AddCrewKickButtons();
		CreateSprites();
		//challenge
		ProfileGoal.SetActive(false);
		CurrentGoal = Saver.GetInt("CurrentGoal");
		// The goal index saved from the last session is handed to AdvanceGoal, so the challenge
		// resumes where it stopped.
		AdvanceGoal(CurrentGoal);
		if(Settings.Language != "English") ProfileHistoryText.text = string.Empty;
		ProfileLog = new List<string>();
		foreach(var key in Rows.Keys)
		{
			// Rows are parented with transform.parent, which keeps world scale and position, so
			// each row, whether generated or from the scene, is reset here to unit scale and z 0.
			Rows[key].Row.GetComponent<RectTransform>().localScale = Vector3.one; //Vita suckage
			var Slide = Rows[key].Row.GetComponent<RectTransform>().localPosition;
			Slide.z = 0;
			Rows[key].Row.GetComponent<RectTransform>().localPosition = Slide;
		}
		
		//shop stuff
		IAPAmounts = new int[TradeIAPImages.Length];
		IAPAmounts[0] = 200;
		IAPAmounts[1] = 600;
		IAPAmounts[2] = 2500;
		IAPAmounts[3] = 6500;
		IAPAmounts[4] = 20000;
		IAPRows = new List<RowData>();
		for(var product = 0; product < 5; product++)
		{
			var row = Instantiate(PurchaseRowIAPPrefab);
			row.transform.parent = TradeTraderPurchaseRow.transform.parent;
			row.transform.localScale = Vector3.one;
			var Slide = row.transform.localPosition;
			Slide.z = 0;
			row.transform.localPosition = Slide;
			// Row keys are "Gold0" to "Gold4", while the purchase ids passed to Menu.Purchase
			// below are the separate lowercase strings "gold0" to "gold4".
			AddToRowDictionary("Gold" + product, row);
			var rowData = Rows["Gold" + product];
			IAPRows.Add(rowData);
			rowData.Image.sprite = TradeIAPImages[product];
			rowData.Name.text = "+" + IAPAmounts[product];
			if(Settings.Language != "English") rowData.Top.text = string.Empty; else rowData.Top.text = App.IAPProducts[product].NameLocalized().ToUpper();
			rowData.PurchaseButtonIcon.sprite = PurchaseIconTrade;
			rowData.PurchaseButtonIcon.gameObject.SetActive(true);
			rowData.PurchaseValuePText.gameObject.SetActive(false);
			rowData.Value.text = string.Empty;
			// Each button gets its own literal product id. A lambda reading product would capture the
			// single shared loop variable, and every button would then see 5 once the loop ends.
			if(product == 0) rowData.PurchaseButtonP.onClick.AddListener(() => Menu.Purchase("gold0"));
			else if(product == 1) rowData.PurchaseButtonP.onClick.AddListener(() => Menu.Purchase("gold1"));
			else if(product == 2) rowData.PurchaseButtonP.onClick.AddListener(() => Menu.Purchase("gold2"));
			else if(product == 3) rowData.PurchaseButtonP.onClick.AddListener(() => Menu.Purchase("gold3"));
			else rowData.PurchaseButtonP.onClick.AddListener(() => Menu.Purchase("gold4"));
		}
		TradeHalfTimersPurchaseRow.SetActive(false);
		if(Saver.GetBoolean("HasShared")) ProfileRateReward.SetActive(false);
		// The mute setting is applied once here by setting the global listener volume.
		if(Saver.GetBoolean("MuteIt")) AudioListener.volume = 0f; else AudioListener.volume = 1f;
		//completions
		PlayNewSong(true);
		StartCoroutine(TickerSlideIn());
		StartCoroutine(FlashNotifications());
		AddXP(0);
		// The flag records whether a save was opened; the backdrop layout below uses it to choose
		// the first flat's position.
		var BackgroundAlreadyMoved = false;
		// On a first launch every civData entry is initialized to 0, and the names are drawn at
		// random from the name tables. LaunchedBefore is saved right away, so a relaunch goes to
		// OpenGame even if the naming popups were never finished. The naming popup and the hidden
		// tap banner are English-only.
		if(!Saver.GetBoolean("LaunchedBefore"))
		{
			CivName = TownNames.Names[Random.Range(0, TownNames.Names.Length)];
			Menus.PlayerName = RulerNames.Names[Random.Range(0, RulerNames.Names.Length)];
			foreach(var key in civData.Keys) civData[key].init(0);
			if(Settings.Language == "English")
			{
				Menu.Popup("Welcome, traveler! Pleased to meet you. Would you kindly tell me your name?", "Sure!", "No", NamePopup);
				TapBannerTitle.transform.parent.gameObject.SetActive(false);
			}
			Saver.Set("LaunchedBefore", true);
			Saver.Save();
			Menu.FirstAd();
		}
		else
		{
			BackgroundAlreadyMoved = true;
			OpenGame();
			Menu.FirstAd();
		}
		// For other languages, civ size names come from the Loc keys "CivSize_0", "CivSize_1" and
		// so on, one for each civSizes entry.
		if(Settings.Language != "English") for(var size = 0; size < civSizes.Length; size++) civSizes[size].name = Loc.L("CivSize_" + size);
		if(Settings.Language == "Russian") ResourceHappinessTitle.gameObject.SetActive(false);
		//title menu stuff:
		paneSelect("tap");
		ChangePopulationCategory(0);
		ChangeBuildingCategory(0);
		ChangeNotInCrewCategory(0);
		ChangeInCrewCategory(0);
		ChangeIncrement(1);
		Backdrop.anchoredPosition = Menus.Position(Backdrop.anchoredPosition, 0, editX:false, editY:true);
		ConquestRaidMenu.SetActive(false);
		ConquestPlunderButton.transform.parent.gameObject.SetActive(false);
		ConquestRaidRally.SetActive(false); //this has to be deactivated explicitly otherwise it appears immediately on launch (because Rally has a timer)
		//move the background flats into place
		for(var depth = 0; depth < 3; depth++)
		{
			RectTransform[] Layer;
			     if(depth == 0) Layer = BackdropForegrounds;
			else if(depth == 1) Layer = BackdropMiddlegrounds;
			else               Layer = BackdropSkies;
			for(var flat = 0; flat < Layer.Length; flat++)
			{
				if(flat == 0)
				{
					if(!BackgroundAlreadyMoved) Layer[flat].anchoredPosition = Menus.Position(Layer[flat].anchoredPosition, 0); //just sets it to 0 if its the first thing
					else // adds it back to the end
					{
						// After a load, the first flat gets a random offset between -(flat width +
						// canvas width) × flat count and 0, so the strip starts at a varied point.
						var fromEnd = Random.Range((-Layer[flat].sizeDelta.x- TheCanvasRect.sizeDelta.x) * Layer.Length, 0);
						Layer[flat].anchoredPosition = Menus.Position(Layer[flat].anchoredPosition, fromEnd);
					}
				}
				else //adds it to the end of the array
				{
					var fromEnd = TheCanvasRect.sizeDelta.x + (Layer[flat-1].anchoredPosition.x + Layer[flat-1].sizeDelta.x);
					Layer[flat].anchoredPosition = Menus.Position(Layer[flat].anchoredPosition, fromEnd);
				}
			}
		}
		//start coroutines
		ScheduleAsyncSessionRaid();
		StartCoroutine(TickCiv()); //the ENGINE
		//testing
		if(Debug.isDebugBuild)
		{
		}
	}

	/// <summary>
	/// Runs forever, one pass per second of scaled game time. The resource caps are applied after
	/// all growth, deaths and labour, so the UI refresh in the same pass never shows more than the
	/// limit.
	/// </summary>
	public virtual IEnumerator TickCiv()
	{
		while(true)
		{
			//tick timers
			HaveTimers.ForEach(elem => {
				// Only entries with a pending quantity are handled. While Duration is above 0 the
				// timer cost is updated; once it reaches 0, the whole pending quantity is handed
				// to FinishPurchase.
				if(elem.DurationQuantity > 0)
				{
					if(elem.Duration() > 0) UpdateDurationCost(elem); //decrement timer
					else FinishPurchase(elem, elem.DurationQuantity); //transfer resource once bored
				}
			});
			//resource growth
			doFarmers();
			doWoodcutters();
			doMiners();
			doBlacksmiths();
			doTanners();
			doClerics();
			DoStarve(); //kill off unit if no food/water
			//---growth after this is added after death
			doMobs(); //grow mob resources (like wolves)
			//aggressions
			doRaid("party", "player", "enemy"); //enemy/mob attacks against the player
			KillSprites(); //dead people removed from the canvas
			//---mobs dont die on their own, so wolves have no sprites
			doGraveyards(); //corpses > graves
			doHealers();
			doCorpses();
			//jobs done
			doLabourers();
			//respect limits
			resourceData.ForEach(elem => {
				// Any resource above its limit is clamped to it, and the Cap tutorial trigger
				// fires on every pass where a clamp happens.
				if(elem.owned > elem.limit())
				{
					elem.owned = elem.limit();
					TutorialTrigger("Cap");
				}
			});
			//merchants do their business
			tickTraders();
			//-------UI stuff------
			UpdateResourceTotals();
			UpdateUpgrades();
			// Building rows are refreshed only while the buildings pane is the active one.
			if(ActivePane == "buildings") UpdateBuildingRows();
			UpdatePopulationUI();
			UpdateRaidMenu();
			UpdateWonder();
			UpdateTower();
			//-------Auto Saving---
			TimeSinceLastCrewButton++;
			LastConquestBoardUpdate++;
			LastCareerBoardUpdate++;
			LastTowerBoardUpdate++;
			LastCrewChatUpdate++;
			ConquestSecondsRemaining--;
			// The conquest countdown stops at 0 instead of going negative.
			if(ConquestSecondsRemaining < 0) ConquestSecondsRemaining = 0;
			CrewUpdateConquestSecondsRemaining();
			// A nonzero tuning week is rounded and compared with the stored week. If tuning gives
			// 12.4 and 11 is stored, Skulls is reset and 12 is stored, so the reset happens once
			// per change.
			if(Menus.Tune("TuneConquestWeek") != 0 && Mathf.Round(Menus.Tune("TuneConquestWeek")) != Saver.GetInt("ConquestWeek"))
			{
				Saver.Set("Skulls", 0);
				Saver.Set("ConquestWeek", (int) Mathf.Round(Menus.Tune("TuneConquestWeek")));
			}
			if(population.current >= 20) Menu.Achievement("growing", 100);
			if(population.current >= 100000) Menu.Achievement("metropolis", 100);
			if(civData["piety"].owned >= 10000) Menu.Achievement("pious", 100);
			SaveCounter++;
			MasterCounter++;
			TimeSinceLastAd++;
			TimeSinceLastRewardedVideo++;
			AsyncRaidDataGrabCounter++;
			AsyncSessionRaidCounter++;
			RaidButtonsActiveTime++;
			PopulationLeaderboardCounter++;
			// The counter is reset only after it passes 120, so population is reported to the
			// leaderboard every 121 passes, as population divided by 1000 and then passed through
			// Mathf.Ceil.
			if(PopulationLeaderboardCounter > 120)
			{
				PopulationLeaderboardCounter = 0;
				Menus.HighScore("totalPopulation", (int) Mathf.Ceil(population.current/1000)); //people over 1000
			}
			// Autosave runs whenever SaveCounter is above 1; this loop does not reset the counter.
			if(SaveCounter > 1) SaveGame(); //auto saving
			//also update prestige stuff here (only once, though for a long time since wonders take a while to build:
			if(MasterCounter == 20 && !Saver.GetBoolean("ReportedPrestiges") && TotalWonders() > 0)
			{
				Saver.Set("ReportedPrestiges", true);
				Menus.HighScore("totalPrestiges", TotalWonders());
			}
			if(!MenuMusic.isPlaying) PlayNewSong(false);
			// A new CheckAsyncRaid coroutine is started on every pass.
			StartCoroutine(CheckAsyncRaid(false));
			if(Menus.Tune("TuneStoneAdded") > 0)
			{
				// The stone grant from tuning is applied once: the tuning value is zeroed in
				// memory and in Saver, and both saves run so the grant is not applied again after
				// a restart.
				civData["stone"].owned += Mathf.Round(Menus.Tune("TuneStoneAdded"));
				Menus.Tunes["TuneStoneAdded"] = 0f;
				Saver.Set("TuneStoneAdded", 0);
				Saver.Save();
				SaveGame();
			}
			if(Menus.Tune("TuneGoldAdded") > 0)
			{
				AddCurrency((int) Mathf.Round(Menus.Tune("TuneGoldAdded")));
				Menus.Tunes["TuneGoldAdded"] = 0f;
				Saver.Set("TuneGoldAdded", 0);
			}
			TowerPrize.text = "+" + Menus.Tune("TuneTowerPrizeFixedVersion");
			TowerTag.text = Saver.Get("CrewTag");
			// The tower labels are refreshed every pass from tuning and the saved crew data. The
			// saved CrewIcon value must be a valid index into CrewIcons.
			TowerIcon.sprite = CrewIcons[Saver.GetInt("CrewIcon")];
			yield return new WaitForSeconds(1);
		}
	}

	public static DateTime NowTime()
	{
		// When verification succeeded and the kill switch is off, the time is the verified time
		// plus Time.time minus ReVerifySubtraction. Otherwise it falls back to the device clock.
		return (Splash.Verified && !Splash.VerifyKillSwitch) ? Splash.TheTime.AddSeconds(Time.time - ReVerifySubtraction) : DateTime.Now;
	}

	public virtual IEnumerator OnApplicationPause(bool pause)
	{
		// Unity runs this as a coroutine. Going into pause saves the game and sets the crew turn
		// offline; coming back only logs in debug builds.
		if(pause)
		{
			if(Debug.isDebugBuild) print("Saving game on app pause...");
			SaveGame();
			CrewPutTurnOffline();
		}
		else if(Debug.isDebugBuild) print("Not saving because the app is coming back out of pause.");
		yield break;
	}

	public virtual void PlayNewSong(bool FirstTime)
	{
		// Random.Range with ints leaves out the maximum. With 4 songs, the first song ever played
		// is index 3, the first song of a later session is 1 to 3, and later songs are 0 to 3,
		// which can repeat the current one.
		if(!Saver.GetBoolean("PlayedSongEver"))
		{
			PreviousSong = Songs.Length - 1;
			Saver.Set("PlayedSongEver", true);
		}
		else if(FirstTime) PreviousSong = Random.Range(1, Songs.Length);
		else PreviousSong = Random.Range(0, Songs.Length);
		MenuMusic.clip = Songs[PreviousSong];
		MenuMusic.Play();
	}

	public virtual void NamePopup(bool Which)
	{
	    // A false answer skips straight to NamingComplete; any other answer opens the name entry
	    // popup.
	    if(!Which) NamingComplete();
        else
		{
			Menu.Popup(string.Empty, ConfirmName);
			PopupNameEntryPlaceholder.text = "...";
			PopupNameEntry.gameObject.SetActive(true);
			PopupNameEntry.characterLimit = 12;
			PopupNameEntry.Select();
			EnteringPopupName = true;
			// The coroutine is started by its name string so that StopCoroutine with the same
			// string in the confirm methods can stop it. Unity's string form only stops coroutines
			// that were started by string.
			StartCoroutine("EnteringName");
		}
	}

	public virtual void CivNamePopup(bool Which)
	{
		if(!Which) CivNamingComplete();
		else
		{
			Menu.Popup(String.Empty, ConfirmCivName);
			PopupNameEntryPlaceholder.text = "...";
            // The entry is cleared so the player name just typed is not carried into the civ name
            // field.
            PopupNameEntry.text = String.Empty;
            PopupNameEntry.gameObject.SetActive(true);
			PopupNameEntry.characterLimit = 12;
			PopupNameEntry.Select();
			EnteringPopupName = true;
			StartCoroutine("EnteringCivName");
		}
	}

	public virtual IEnumerator EnteringName()
	{
		while(EnteringPopupName)
		{
			// Checked every frame: the confirm button is usable only while the entry text is not
			// empty.
			PopupButton0.interactable = (PopupNameEntryText.text.Length != 0);
			yield return null;
		}
	}

	public virtual IEnumerator EnteringCivName()
	{
		while(EnteringPopupName)
		{
			// The civ name must also differ from the current player name.
			PopupButton0.interactable = (PopupNameEntryText.text.Length != 0 && PopupNameEntryText.text != Menus.PlayerName);
			yield return null;
		}
	}

	public virtual void ConfirmName(bool Which)
	{
		EnteringPopupName = false;
		StopCoroutine("EnteringName");
		// The name is read from the displayed text component PopupNameEntryText, not from
		// PopupNameEntry.text.
		if(Which) Menus.PlayerName = PopupNameEntryText.text;
		NamingComplete();
		PopupButton1.interactable = true;
	}

	public virtual void NamingComplete()
	{
        if (Settings.Language == "English")
        {
            Menu.Popup("We are famished and need your help. Please tap a resource button to collect supplies!", 1.5f);
            // The tutorial goal starts only in English; other languages get just the localized
            // Tutorial0 popup.
            AdvanceGoal(0);
        }
		else Menu.Popup(Loc.L("Tutorial0"), 1.5f);
	}

	public virtual void ConfirmCivName(bool Which)
	{
		EnteringPopupName = false;
		StopCoroutine("EnteringCivName");
		if(Which) CivName = PopupNameEntryText.text;
		CivNamingComplete();
		PopupButton1.interactable = true;
	}

	public virtual void CivNamingComplete()
	{
		// The banner hidden on first launch is shown again in every language, but goal 8 is
		// advanced only in English.
		if(Settings.Language == "English") AdvanceGoal(8);
		TapBannerTitle.transform.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Rename runs the same chain as first launch: player name, then RenameCiv, then
	/// ConfirmCivRename. It does not call NamingComplete or advance any goal, and it does not clear
	/// the entry text before showing it.
	/// </summary>
	public virtual void Rename()
	{
		Menu.Popup(string.Empty, ConfirmRename);
		PopupNameEntryPlaceholder.text = "...";
		PopupNameEntry.gameObject.SetActive(true);
		PopupNameEntry.characterLimit = 12;
		PopupNameEntry.Select();
		EnteringPopupName = true;
		StartCoroutine("EnteringName");
	}

	public virtual void ConfirmRename(bool Which)
	{
		EnteringPopupName = false;
		StopCoroutine("EnteringName");
		if(Which) Menus.PlayerName = PopupNameEntryText.text;
		RenameCiv();
		PopupButton1.interactable = true;
	}

	public virtual void RenameCiv()
	{
		Menu.Popup(string.Empty, ConfirmCivRename);
		PopupNameEntryPlaceholder.text = "...";
		PopupNameEntry.text = string.Empty;
		PopupNameEntry.gameObject.SetActive(true);
		PopupNameEntry.characterLimit = 12;
		PopupNameEntry.Select();
		EnteringPopupName = true;
		StartCoroutine("EnteringCivName");
	}

	public virtual void ConfirmCivRename(bool Which)
	{
		EnteringPopupName = false;
		StopCoroutine("EnteringCivName");
		if(Which) CivName = PopupNameEntryText.text;
		PopupButton1.interactable = true;
	}
}
