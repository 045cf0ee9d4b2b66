/*
 * Runs the hero respawn countdown and its rune-priced shortcut. Awake loads rows of rune cost and
 * time cost from the RespawnPreferences CSV, and each HeroDeath advances a death counter that
 * picks a row, then starts the timer with that row's time cost. The death ends in Respawn, reached
 * either through the timer's timeout event or a successful RespawnByRune. Respawn unhooks the
 * timer events, reports zero remaining time and invokes the stored callback once.
 */
using System;
using System.Collections.Generic;
using ReadWriteCsv;
using UnityEngine;

public class RespawnHeroManager : SingletonMonoBehaviour<RespawnHeroManager> {
    /// <summary>
    /// Column 0 holds the rune cost and column 1 the time cost passed to StartTimer; a non-numeric
    /// cell makes Convert.ToInt32 throw.
    /// </summary>
    private class RespawnCostSettingsContainer {
        public readonly int runeCost;
        public readonly int timeCost;

        public RespawnCostSettingsContainer(CsvRow data) {
            this.runeCost = Convert.ToInt32(data[0]);
            this.timeCost = Convert.ToInt32(data[1]);
        }
    }

    public event Action<float> OnRespawnRemainingTime;

    private Timer timer;
    private Timer Timer {
        get {
            // The timer is created on first use and then kept, and OnDestroy destroys the backing
            // field.
            return this.timer ?? (this.timer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(this.gameObject, false));
        }
    }

    [SerializeField]
    private string priceId;

    private Hero deathHero;
    private Action<Hero> respawnCallback;
    private readonly List<RespawnCostSettingsContainer> respawnCostSettings = new List<RespawnCostSettingsContainer>();
    private RespawnCostSettingsContainer CurrentRespawnCostSettings {
        get {
            // The counter is clamped so that deaths past the last row keep using that row: with 3
            // rows, a counter of 5 uses row 2. At least one row is required, because with none the
            // index falls outside the list.
            return this.respawnCostSettings[Mathf.Clamp(this.respawnCounter, 0, this.respawnCostSettings.Count - 1)];
        }
    }

    private int respawnCounter;
    private int useRespawnTimes;

    protected override void Awake() {
        // Starts at -1 so that the first HeroDeath increments it to 0, the first row.
        this.respawnCounter = -1;
        GameManager.OnGameOver += this.StopRespawn;
        this.ReadRespawnData();

        base.Awake();
    }

    public void HeroDeath(Hero hero, Action<Hero> respawnCallback) {
        this.deathHero = hero;
        this.respawnCallback = respawnCallback;
        this.Timer.ResetTimer();
        this.Timer.OnTimeOutTick += this.Respawn;
        this.Timer.OnTimeOutTickRemainingTime += this.RespawnRemainingTimeChanged;

        // During the Adventure tutorial the counter is pinned to 1 instead of advancing.
        if (GameModeManager.CurrentMode == GameModeEnum.Adventure && TutorialManager.NeedPlayTutorial) {
            this.respawnCounter = 1;
        }
        else {
            ++this.respawnCounter;
        }

        this.Timer.StartTimer(this.CurrentRespawnCostSettings.timeCost);
    }

    public int UseRespawnTimes {
        get { return this.useRespawnTimes; }
    }

    public int RespawnByRuneCost {
        get { return this.CurrentRespawnCostSettings.runeCost; }
    }

    /// <summary>
    /// Works only while the countdown is running; in the Adventure tutorial the respawn is free and
    /// is not counted in UseRespawnTimes.
    /// </summary>
    public void RespawnByRune() {
        if (!this.Timer.IsWork) {
            return;
        }

        if (GameModeManager.CurrentMode == GameModeEnum.Adventure && TutorialManager.NeedPlayTutorial) {
            this.Respawn(this.Timer);
            return;
        }

        var price = SingletonMonoBehaviour<StorePricesManager>.Instance.GetPriceById<StoreHeroRespawnPrice>(this.priceId);
        // This row rebuilds the store price's settings with the current rune cost in column 3, so
        // the purchase charges this death's cost.
        var row = new CsvRow();
        row.Add(price.Id);
        row.Add(price.Count.ToString());
        row.Add(null);
        row.Add(this.CurrentRespawnCostSettings.runeCost.ToString());
        row.Add(null);
        row.Add(null);
        price.Init(new StorePricesSettingsContainer(row));

        if (price.TryBuy(PriceTypeEnum.Rune)) {
            this.Respawn(this.Timer);

            ++this.useRespawnTimes;
        }
        else {
            SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.ShopNotEnoughRune, string.Empty, string.Empty, string.Empty,
                this.OpenStore, null, 2.0f);
        }
    }

    private void OpenStore() {
        SingletonMonoBehaviour<ShopsManager>.Instance.OpenStore(StoreType.Rune);
    }

    private void ReadRespawnData() {
        this.respawnCostSettings.Clear();
        using (var stream = new System.IO.MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("RespawnPreferences"))) {
            using (CsvFileReader reader = new CsvFileReader(stream)) {
                var row = new CsvRow();
                // The first row is a header and is skipped.
                reader.ReadRow(row);
                while (reader.ReadRow(row)) {
                    this.respawnCostSettings.Add(new RespawnCostSettingsContainer(row));
                }
            }
        }
        // Requests a newer copy for later loads; the list above has already been built from the
        // local copy.
        LoadFromWWWManager.LoadDataRequest("RespawnPreferences", delegate(byte[] data) {
            PreloadCSVConfigsManager.SaveCsvFile("RespawnPreferences", data);
        });

    }

    private void Respawn(Timer t) {
        t.StopTimer();
        t.OnTimeOutTick -= this.Respawn;
        t.OnTimeOutTickRemainingTime -= this.RespawnRemainingTimeChanged;
        // Zero is reported so that OnRespawnRemainingTime listeners also see the countdown end
        // after a rune respawn.
        this.RespawnRemainingTimeChanged(0f);

        // The callback runs only when both a hero and a callback are stored, and it is then
        // cleared so it fires once per death.
        if (this.deathHero != null && this.respawnCallback != null) {
            this.respawnCallback(this.deathHero);
            this.respawnCallback = null;
        }

        this.deathHero = null;
    }

    private void RespawnRemainingTimeChanged(float remainingTime) {
        if (this.OnRespawnRemainingTime != null) {
            this.OnRespawnRemainingTime(remainingTime);
        }
    }

    private void StopRespawn() {
        this.Timer.StopTimer();
    }

    protected override void OnDestroy() {
        GameManager.OnGameOver -= this.StopRespawn;

        this.deathHero = null;
        this.respawnCallback = null;
        Destroy(this.timer);

        base.OnDestroy();
    }
}
