/*
 * Runs the chapter upgrade screen. On Start it copies the shared element and purchase arrays from
 * the GameManager, parses per-upgrade cost, progress and unlock data from text assets, fills the
 * list rows and plays the chapter title once. A purchase deducts costs and saves, focuses the map
 * on the upgrade's layer, then after a delay runs a cutscene or directly raises the restoration
 * bar, lights the layers through UpgradeLayerControl and starts a chat. TriggerFinishChat closes
 * every chat and decides whether to return to the list, celebrate a finished chapter or load the
 * ending. Every per-upgrade table is flat across chapters, indexed by (chapterIndex - 1) *
 * upgradeCount + row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeControl : MonoBehaviour {
	public static UpgradeControl Instance;
	public ChapterTitleType chapterTitleTipe;
	/// <summary>
	/// Lock rule per chapter, indexed by chapterIndex - 1; upgradeArguments holds the matching
	/// comma-separated numbers that UpdateUpgrades reads for that rule.
	/// </summary>
	public LockType[] chapterUpgradeType;
	public string[] upgradeArguments;
	public Sprite[] upgradeImages;
	public Sprite[] upgradeImagesGrey;
	public Sprite[] elementSprites;
	public Sprite[] chapterTitleImage;
	public AudioClip[] chapterTitleVoice;

	public float[] elements;
	/// <summary>
	/// Purchase flags for the current chapter only, row-indexed from 0, taken from
	/// gameManager.upgrade in LoadDatas.
	/// </summary>
	public bool[] upgrades;
	public int chapterIndex;
	public int chapterCount;
	/// <summary>
	/// Rows per chapter, set in the inspector; it is the stride of every flat table, so it must
	/// match the text assets and UpgradeLayerControl.upgradeCount.
	/// </summary>
	public int upgradeCount;

	public TextAsset upgradeNames;
	public TextAsset upgradeDetails;
	public TextAsset upgradeValues;
	public TextAsset upgradeUnlocked;

	public UpgradeLayerControl upgradeLayerControl;
	public Animation confettiAnimation;

	ChapterFinishedControl chapterFinishController;
	CustomProgress resProgress;

	ChatControl chatControler;

	Animation upgradeDetailAnim;
	Transform upgradesContainer;

	Animation upgradeListAnim;
	Animation playBtnAnim;

	GameObject hiderButton;
	GameObject hiderUpgrade;

	string[] upNames;
	string[] upDesc;
	string[] unlockedNames;
	/// <summary>
	/// Parsed from upgradeValues: for each flat upgrade index, the cost of each element in element
	/// order.
	/// </summary>
	List<List<float>> upgradeCost;
	float[] upgradeProgress;
	/// <summary>
	/// Chip id unlocked by each flat upgrade, or -1 when the line's third field is blank.
	/// </summary>
	int[] unlockedChip;

	bool playEnding = false;
	/// <summary>
	/// True from a purchase until its chat ends, so TriggerFinishChat checks for a finished chapter
	/// only after a purchase chat and not after the chapter 1 intro chat.
	/// </summary>
	bool upgrading = false;
	/// <summary>
	/// Flat index of the purchase waiting out the map focus delay; the Invoke callbacks take no
	/// arguments and read it from here.
	/// </summary>
	int haltedUpgradeId = -1;

	GameManager gameManager;
	SceneChanger sceneChanger;
	HintController hintController;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Order matters: InitVars needs gameManager and the arrays from LoadDatas, UpdateUpgrades
	/// needs the parsed names and costs, and InitChapterTitle uses the chat controller and
	/// animations found in InitVars.
	/// </summary>
	void Start () {
		print("Starting Upgrade Control");
		LoadDatas();
		InitVars();
		UpdateUpgrades();
		InitUpgradeDetail();
		InitChapterTitle();
	}

	void InitChapterTitle(){
		//0 = draw, 1 = text
		if (!gameManager.chapterVoice) {
			print("PlayChapterTitle");
			gameManager.chapterVoice = true;
			gameManager.SaveCurrentPlayerData();
			Transform chapterTitle = transform.Find("ChapterTitle");
			AudioSource s = chapterTitle.GetComponent<AudioSource>();
			Animation a = chapterTitle.GetComponent<Animation>();
			Image i = chapterTitle.GetComponent<Image>();
			if (chapterTitleTipe == ChapterTitleType.DrawingTitle) {
				// Title images and voices are 0-based while chapterIndex starts at 1.
				i.sprite = this.chapterTitleImage [this.chapterIndex - 1];
			} else if (chapterTitleTipe == ChapterTitleType.TextTitle) {
				Text titleNumText = chapterTitle.Find ("ChapterText").GetComponent<Text> ();
				Text titleName = chapterTitle.Find ("ChapterTitle").GetComponent<Text> ();
				TextAsset chapterTitles = Resources.Load ("Texts/ChapterTitles") as TextAsset;
				string[] chapters = chapterTitles.text.Split ('\n');

				print ("Test Chapter Title");
				print (chapters [0]);
				print (chapters [this.chapterIndex]);

				titleNumText.text = chapters [0] + " " + this.chapterIndex + ":";
				titleName.text = chapters [this.chapterIndex]; 
			}

			s.clip = this.chapterTitleVoice [this.chapterIndex - 1];
			s.PlayDelayed (0.5f);
			a.Play("ChapterTitleShow");
			// Only chapter 1 runs chat 0 as an intro, delayed by the title clip's length, with the
			// list and play button moved away until TriggerFinishChat brings them back.
			if (chapterIndex == 1) {
				float forThatSec = a.GetClip ("ChapterTitleShow").length;
				chatControler.InitChat (0);
				chatControler.Invoke ("StartChat", forThatSec);

				upgradeListAnim.Play ("UpgradeListXit");
				playBtnAnim.Play ("PlayButtonExit");
			}
		}
	}

	//<!--Inits-->
	void LoadDatas(){
		gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
		this.sceneChanger = gameManager.transform.GetComponent<SceneChanger>();

		// Arrays are reference types, so elements and upgrades refer to the GameManager's arrays,
		// and writes through gameManager.elements change what this screen reads.
		elements = gameManager.elements;
		upgrades = gameManager.upgrade;
		chapterIndex = gameManager.chapterIndex;
		chapterCount = gameManager.chapterCount;
	}

	void InitVars () {
		this.upgrading = false;
		this.playEnding = false;

		this.hintController = transform.Find ("HintShower").GetComponent<HintController>();

		upgradeDetailAnim = transform.Find("UpgradeList/UpgradeDetail").GetComponent<Animation>();
		upgradesContainer = transform.Find("UpgradeList/Lists");

		upgradeListAnim = transform.Find("UpgradeList").GetComponent<Animation>();
		playBtnAnim = transform.Find("PlayContainer/PlayButton").GetComponent<Animation>();

		resProgress = transform.Find("RestorationProgress").GetComponent<CustomProgress>();

		this.chapterFinishController = transform.Find("UpgradeComplete").GetComponent<ChapterFinishedControl>();
		this.hiderButton = transform.Find ("HiderButton").gameObject;
		this.hiderUpgrade = upgradeListAnim.transform.Find ("UpgradeHider").gameObject;
		this.chatControler = transform.Find ("Chat").GetComponent<ChatControl>();

		upNames = upgradeNames.text.Split('\n');
		upDesc = upgradeDetails.text.Split('\n');
		unlockedNames = upgradeUnlocked.text.Split('\n');
		// Each line reads progress|cost,cost,...|chip; for example "10|5,0,3|2" gives 10%
		// progress, costs 5, 0 and 3, and unlocks chip 2. Lines match the names, descriptions and
		// unlocked-name assets by position.
		string[] upValues = upgradeValues.text.Split('\n');
		upgradeProgress = new float[upValues.Length];
		unlockedChip = new int[upValues.Length];

		upgradeCost = new List<List<float>>();
		for (int i = 0; i<upValues.Length ; i++) {
			int targetChip = -1;
			string[] upgradeDetail = upValues[i].Split('|');
			// A line with fewer than three '|' fields throws IndexOutOfRangeException and stops
			// the rest of Start; an empty last line left by a trailing newline also counts as such
			// a line.
			string[] stringCost = upgradeDetail[1].Split(',');

			upgradeProgress[i] = float.Parse(upgradeDetail[0]);
			if(upgradeDetail[2].Trim() != string.Empty){
				targetChip = int.Parse(upgradeDetail[2]);
			}
			unlockedChip[i] = targetChip;

			List<float> cost = new List<float>();
			for (int j = 0; j<stringCost.Length ; j++) {
				cost.Add(float.Parse(stringCost[j]));
			}
			upgradeCost.Add(cost);
		}

		// Bar value is the progress of all earlier chapters, counted as fully bought, plus the
		// bought rows of this chapter, as a percent. For chapter 2 with four rows it is entries
		// 0–3 plus entry 4 + i for each bought row i, and a total of 100 fills the bar.
		float upProgress = 0f;
		int offset = (chapterIndex - 1)*upgradeCount;
		if(chapterIndex-1 > 0){
			for (int i = 0; i<offset ; i++) {
				upProgress += upgradeProgress[i];
			}
		}
		for (int i = 0; i<upgrades.Length ; i++) {
			if(upgrades[i] == true){
				upProgress += upgradeProgress[offset+i];
			}
		}

		this.hintController.SearchHint (HintType.FirstUpgrade, string.Empty);
		this.resProgress.SetValue (upProgress/100f);
	}

	//<!--Update-->
	void UpdateUpgrades(){
		int offset = upgradeCount * (chapterIndex - 1);
		// Lock flags for up to four rows: true shows the row's lock icon and disables its buy
		// button.
		bool[] locked = new bool[4];
		// OrderedLocked: the first argument names a row that stays locked until every row before
		// it is bought, and each later argument names a row locked until the previously named row
		// is bought. With "2,3", row 2 waits for rows 0 and 1, and row 3 waits for row 2.
		if (chapterUpgradeType [chapterIndex - 1] == LockType.OrderedLocked) {
			string[] args = this.upgradeArguments [chapterIndex - 1].Split (',');

			int prevId = int.Parse (args [0]);
			int prev = prevId;
			for (int i = 0; i < prevId; i++) {
				if (upgrades [i] == false) {
					locked [prevId] = true;
					break;
				}
			}
			if (args.Length > 1) {
				for (int i = 1; i < args.Length; i++) {
					int loop = int.Parse (args [i]);
					if (upgrades [prev] == false) {
						locked [loop] = true;
					}
					prev = loop;
				}
			}
		}
		// AdvancedLocked: each bought row i adds i + 1 to filled, and argument i is the score that
		// row i needs. With rows 0 and 2 bought, filled is 1 + 3 = 4, so with "0,0,3,5" row 3
		// stays locked.
		if(chapterUpgradeType[chapterIndex-1] == LockType.AdvancedLocked){
			string[] args = this.upgradeArguments[chapterIndex - 1].Split(','); 
			int filled = 0;
			for (int i = 0; i < upgrades.Length; i++) {
				if(upgrades[i] == true){
					filled += (i+1);
				}
			}

			for (int i = 0; i < args.Length; i++) {
				int targetInt = int.Parse(args[i]);
				locked[i] = true;
				if(targetInt <= filled )locked[i] = false;
			}
		}

		// Child i of the container shows flat entry offset + i, so the child order must match the
		// text asset order.
		for (int i = 0; i < upgradesContainer.childCount; i++) {
			Transform upgrade = upgradesContainer.GetChild (i);
			Text text = upgrade.Find ("Text").GetComponent<Text> ();
			Image img = upgrade.Find ("Image/Image").GetComponent<Image>();
			Image imgClear = img.transform.GetChild(0).GetComponent<Image>();
			GameObject state = upgrade.Find("State/Upgraded").gameObject;
			GameObject btnBuy = upgrade.Find ("State/BuyBtn").gameObject;
			GameObject lockState = upgrade.Find("Image/Lock").gameObject;
			Color fixedColor = Color.white;
			fixedColor.a = 0.25f;

			text.text = upNames[offset + i];
			img.sprite = upgradeImages[offset + i];
			imgClear.sprite = upgradeImagesGrey[offset + i];
			lockState.SetActive(locked [i]);

			// Bought rows get 25% text alpha, the grey overlay and the upgraded badge in place of
			// the buy button.
			if (upgrades[i]) {
				text.color = fixedColor;
				imgClear.gameObject.SetActive(true);
				state.SetActive(true);
				btnBuy.SetActive(false);
			} else {
				Button btn = btnBuy.GetComponent<Button>();
				UnityEngine.UI.Image imgBuy = btn.transform.Find("Over").GetComponent<UnityEngine.UI.Image>();
				GameObject disabled = btnBuy.transform.Find("Disabled").gameObject;

				// A row is buyable only if it is affordable and unlocked; the lock is enforced
				// only here through the disabled button, because BuyUpgrade checks cost alone.
				bool useMe = this.isEligibleUpgrade(i);

				if(locked[i]){
					useMe = false;
				}

				if(useMe){
					btn.interactable = true;
					disabled.SetActive(false);
				}else{
					btn.interactable = false;
					disabled.SetActive(true);
				}

				state.SetActive(false);
				btnBuy.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills the detail panel for one row; ShowDetail(int) calls it right after starting the show
	/// animation.
	/// </summary>
	void UpdateUpgradeDetail(int index){
		int offset = upgradeCount * (chapterIndex - 1) + index;
		Text title = upgradeDetailAnim.transform.Find("Name").GetComponent<Text>();
		Text desc = upgradeDetailAnim.transform.Find("Description").GetComponent<Text>();
		Transform elementContainer = upgradeDetailAnim.transform.Find("Elements");
		Transform costContainer = upgradeDetailAnim.transform.Find("CostElements");
		List<float> detailCosts = upgradeCost[offset];

		title.text = upNames [offset];
		desc.text = upDesc [offset];

		//Adding elements
		for (int i = 0; i < this.elements.Length; i++) {
			Text elementText = elementContainer.GetChild(i).Find("Count").GetComponent<Text>();
			// Counts are cast to int, which truncates fractional element amounts.
			elementText.text = ((int)elements[i]).ToString();
		}

		//Add Upgrade Status
		string status = "+" + upgradeProgress[offset].ToString() + "%";
		upgradeDetailAnim.transform.Find("ProgressValue").GetComponent<Text>().text = status;

		if(this.isEligibleUpgrade(index)){
			upgradeDetailAnim.transform.Find("CostNoText").gameObject.SetActive(false);
		}else{
			upgradeDetailAnim.transform.Find("CostNoText").gameObject.SetActive(true);
		}

		//Adding costs
		int[] neededCosts = new int[detailCosts.Count];
		int negatives = 0;
		// This loop and isEligibleUpgrade index costs by element, so each cost line needs at least
		// one value per element.
		for (int i = 0; i < this.elements.Length; i++) {
			Color textColor = Color.white;
			Text costText = costContainer.GetChild(i).Find("Count").GetComponent<Text>();
			int thisTime = (int)detailCosts[i];
			if (thisTime == 0) {
				negatives++;
				costText.transform.parent.gameObject.SetActive(false);
			}else{
				costText.transform.parent.gameObject.SetActive(true);
			}
			neededCosts[i] = i - negatives;

			costText.text = thisTime.ToString();
			Animation a = costText.transform.GetComponent<Animation>();

			// Elements that fall short blink red and turn dark red; the others stop any running
			// blink.
			if(elements[i] < detailCosts[i]){
				a.Stop();
				a.Play ("NotEnoughElementRedBlink", PlayMode.StopAll);
				textColor = new Color32(181, 42, 19, 255);
			} else {
				a.Stop ();
				costText.enabled = true;
			}

			costText.color = textColor;
		}

		for (int i = 0; i < this.elements.Length; i++) {
			RectTransform currentRect = costContainer.GetChild (i).GetComponent<RectTransform>();
			Vector3 newPos = Vector3.zero;
			newPos.x = neededCosts [i] * 130f; 
			currentRect.anchoredPosition3D = newPos;
		}

		int unChip = unlockedChip[offset];
		Transform chipContainer = upgradeDetailAnim.transform.Find("NewElement");
		// The unlock panel shows only for chip ids above zero; the id also indexes elementSprites
		// and unlockedNames.
		if (unChip > 0) {
			chipContainer.Find ("Image").GetComponent<Image> ().sprite = this.elementSprites [unChip];
			chipContainer.Find ("UnlockText").GetComponent<Text> ().text = this.unlockedNames [unChip];
			chipContainer.gameObject.SetActive (true);
		} else {
			chipContainer.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Checks every element against the row's cost, and an equal amount passes; lock state is not
	/// considered.
	/// </summary>
	bool isEligibleUpgrade(int index){
		int offset = upgradeCount * (chapterIndex - 1) + index;
		List<float> detailCosts = upgradeCost[offset];

		for(int i=0; i<this.elements.Length; i++){
			if(this.elements[i] < detailCosts[i]){
				return false;
			}
		}
		return true;
	}

	void InitUpgradeDetail(){
		upgradeDetailAnim.Play ("UpgradeDetailInstantHide");
	}

	void ShowDetail(){
		upgradeDetailAnim.Play ("UpgradeDetailShow");
	}

	void HideDetail(){
		upgradeDetailAnim.Play ("UpgradeDetailHide");
	}

	//For easy access and expandable
	public void BuyUpgrade(int index){
		if(this.isEligibleUpgrade(index)){
			this.Upgrade(index);
		}else{
			print("Not Enough Element");
		}
	}

	/// <summary>
	/// Spends without checking cost or lock. It blocks the list, spends, records and saves,
	/// refreshes the rows, then waits for the map focus before the callbacks run.
	/// </summary>
	public void Upgrade (int index) {
		hiderUpgrade.SetActive (true);
		upgrading = true;
		int offset = (chapterIndex - 1) * upgradeCount + index;
		List<float> detailCosts = upgradeCost[offset];
		// The saved id is chapter-row with a 1-based row, so chapter 2 row 0 gives "2-1".
		string upgradeId = chapterIndex + "-" + (index + 1);

		print ("Upgrade: " + upgradeId);
		print ("Index" + index);
		print ("Upgrade This!");

		string format = "Cost: ";
		for (int j = 0; j < detailCosts.Count; j++) {
			format += detailCosts [j];
			format += ", ";
		}
		print (format);

		// Subtracts from the shared elements array, so UpdateUpgrades below sees the new totals.
		for(int i=0; i<gameManager.elements.Length; i++){
			gameManager.elements[i] -= detailCosts[i];
		}

		int unChip = unlockedChip[offset];
		if (unChip != -1) {
			gameManager.unlockedChip.Add (unChip);
		}

		gameManager.upgrade[index] = true;
		gameManager.lastUpgrade = upgradeId;
		upgrades[index] = true;
		gameManager.SaveCurrentPlayerData();
		UpdateUpgrades();
		HideDetail ();

		haltedUpgradeId = offset;

		// Without a MapScroller the effects start after one second; otherwise they start after its
		// focusTime.
		float seebackTime = 1f;
		if (MapScroller.Instance) {
			seebackTime = MapScroller.Instance.focusTime;
			Vector3 pos = upgradeLayerControl.GetUpgradePos (offset); 
			MapScroller.Instance.ForceHideScroller ();
			MapScroller.Instance.FocusScroll (pos);
		}

		// Invoke calls the method by name after seebackTime, and both targets read
		// haltedUpgradeId.
		if (upgradeLayerControl.HasCutscene (offset)) {
			this.Invoke ("TriggerCutscene", seebackTime);
		} else {
			this.Invoke ("TriggerHaltedUpgrade", seebackTime);
		}
	}

	public void TriggerCutscene(){
		// With no CutsceneControl the reveal runs at once.
		if (CutsceneControl.Instance) {
			CutsceneControl.Instance.StartCutscene (haltedUpgradeId);
		} else {
			this.TriggerHaltedUpgrade ();
		}
	}

	public void TriggerHaltedUpgrade(){
		// Chat ids run one past the flat index because chat 0 is chapter 1's intro, so flat index
		// 9 starts chat 10.
		int offset = haltedUpgradeId + 1;
		// Passes only this upgrade's share as a fraction (10 becomes 0.1), unlike InitVars, which
		// sets the full total.
		float resValue = upgradeProgress [haltedUpgradeId] / 100f;
		this.resProgress.UpdateValue (resValue);
		hiderButton.SetActive(true);
		this.chatControler.InitChat (offset);

		this.StartCoroutine(this.upgradeLayerControl.TriggerUpgrade(haltedUpgradeId));
		this.upgradeListAnim.Play ("UpgradeListXit");
		this.playBtnAnim.Play ("PlayButtonExit");

		// The chat starts 7 s later, leaving time for the layer reveal.
		this.chatControler.Invoke ("StartChat", 7f);
	}

	/// <summary>
	/// Runs after a chat and releases the hider; after the ending chat it loads the ending scene,
	/// and otherwise it brings the list back, unblocks it and restores the map scroller.
	/// </summary>
	public void TriggerFinishChat(){
		this.hintController.ShowNextHint ();
		this.hiderButton.SetActive (false);
			if (playEnding == true) {
				sceneChanger.ChangeToEndingScene();
			} else {
				upgradeListAnim.Play ("UpgradeListEnter");
				playBtnAnim.Play ("PlayButtonEnter");
				hiderUpgrade.SetActive (false);
				if (MapScroller.Instance) {
					MapScroller.Instance.RestoreScroller ();
				}

				if (upgrading == true) {
					upgrading = false;
					// The chapter-finished screen and confetti play once, after the purchase chat
					// whose upgrade completed the chapter.
					if (gameManager.IsAllUpgradeFinished ()) {
					chapterFinishController.PlayChapterFinished ();
					
						print ("Play Confetti on " + confettiAnimation.name);
						confettiAnimation.Play("CompleteConfetti2", PlayMode.StopAll);
					}
				}
			}
	}

	void  PlayChapterUpgradeFinish() {
	}

	//Step 2 Show
	public void ShowDetail(int index){
		ShowDetail ();
		UpdateUpgradeDetail(index);
	}

	//Step 3 Hide
	public void HideDetail(int index){
		HideDetail ();
	}

	//For Play Button
	public void PlayPressed(){
		print ("PlayPressed");
		//On Last Stage
		if(gameManager.IsAllUpgradeFinished() && gameManager.chapterIndex == gameManager.chapterCount) {
			playEnding = true;
		}

		if (playEnding) {
			// The ending chat id is one past the last upgrade's chat: 5 chapters of 4 rows give
			// 21, while the final upgrade (flat 19) used chat 20.
			int offset = (gameManager.chapterCount*upgradeCount)+1;
			this.chatControler.InitChat (offset);
			hiderButton.SetActive (true);
			this.chatControler.StartChat ();
			upgradeListAnim.Play ("UpgradeListXit");
			playBtnAnim.Play ("PlayButtonExit");
		} else {
			//load stage and stuffs
			gameManager.LoadStageDesign();
			sceneChanger.ChangeToGameplayScene();
		}
	}

	//FOR CHEAT MODE
	public void CheatMaxElement(){
		// Sets every element to 9999, saves and refreshes the buy buttons; an open detail panel
		// keeps the old counts until it is filled again.
		for(int i=0; i<gameManager.elements.Length; i++){
			gameManager.elements[i] = 9999;
		}
		gameManager.SaveCurrentPlayerData();
		UpdateUpgrades();
	}

	public void HideUpgradeUI(){
		this.resProgress.gameObject.SetActive (false);
		// Hides the play button's parent container, not just the button.
		this.playBtnAnim.transform.parent.gameObject.SetActive (false);
		this.upgradeListAnim.gameObject.SetActive (false);
	}

	public void ShowUpgradeUI(){
		this.resProgress.gameObject.SetActive (true);
		this.playBtnAnim.transform.parent.gameObject.SetActive (true);
		this.upgradeListAnim.gameObject.SetActive (true);
	}
}
