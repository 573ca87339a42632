/*
 * Holds the miner game's state as one scene instance: the status with box coins and capacity, the
 * revenue multipliers, and the lists of loaded idle items. Coins enter the box through
 * AddBoxCoins, fed every second by Count in auto-make mode or for other users, or by
 * CountOnHammerClick while a good user taps manually, and GetCoinSpeed gives the amount per tick.
 * Good users load their items from Resources and keep money locally, while other users ask the
 * host through AppUnityBridge. The start, chest-full and pause delegates are called directly, so
 * handlers must be attached before they fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;
using Money = Libs.MoneyNumber.MoneyNumber;

namespace Module
{
    public class MinerGameDataCenter : MonoBehaviour
    {
        public delegate void ProductSpeedRaised(Money moneyNumber);

        public delegate void GameStartEvent();

        public delegate void AutoCollectEvent();

        public delegate void ChestFullEvent();

        public delegate void GamePauseEvent();


        /// <summary>
        /// Set in Awake, so it is null until this object has woken.
        /// </summary>
        public static MinerGameDataCenter Instance;
        [HideInInspector] private Entity.Game.MinerGameStatus mGameStatus;

        /// <summary>
        /// These lists are filled by the Setup methods, which LoadData calls only for good users.
        /// </summary>
        [HideInInspector] public List<RevenueInfo> BusinessInfos;
        [HideInInspector] public List<Character> Characters;
        [HideInInspector] public List<Decoration> Decorations;
        [HideInInspector] public List<Entity.Game.Base.BaseConsumption> Consumptions;
        [HideInInspector] public Container Container;

        /// <summary>
        /// Every loaded item, each saved by SaveData. Each Setup call appends again, so repeated
        /// calls add duplicates.
        /// </summary>
        public List<Idleable> IdleItems = new List<Idleable>();

        public GameStartEvent gameStartEvent;
        public AutoCollectEvent autoCollectEvent;
        public ChestFullEvent chestFullEvent;
        public ProductSpeedRaised productSpeedRaised;
        public GamePauseEvent OnGamePause;
        /// <summary>
        /// Written by HammerHand every frame: 1 when idle, up to 3 during fast tapping.
        /// </summary>
        [Range(1, 3)] public float TapRotationalSpeed;
        public float IdleRevenueMultiplier;
        public float TapRevenueMultiplier;
        public float CostMultiplier;

        public HammerHand HammerHand;
        private bool GamePause = false;
        private Coroutine hammerCount;

        public Entity.Game.MinerGameStatus GameStatus
        {
            get { return mGameStatus; }
            set { mGameStatus = value; }
        }

        /// <summary>
        /// A negative delta lowers the speed. Listeners receive the idle speed: speed 10, delta 2
        /// and multiplier 1.5 send 18.
        /// </summary>
        public void ChangeProductionSpeed(Money delta)
        {
            GameStatus.production_speed += delta;
            if (productSpeedRaised != null)
            {
                productSpeedRaised(
                    GameStatus.production_speed * (Money) IdleRevenueMultiplier);
            }
        }

        public void SetupCapacity(Money capacity)
        {
            GameStatus.box_capacity = capacity;
        }

        public void ChangeCapacity(Money delta)
        {
            (GameStatus.box_capacity) += delta;
        }

        /// <summary>
        /// delta is a factor, not an increment, so 1.5 with delta 2 becomes 3. Listeners get the
        /// new idle speed.
        /// </summary>
        public void ChangeIdleMultipler(float delta)
        {
            IdleRevenueMultiplier *= delta;
            if (productSpeedRaised != null)
            {
                productSpeedRaised(
                    GameStatus.production_speed * (Money) IdleRevenueMultiplier);
            }
        }

        public void ChangeTapMultiplier(float delta)
        {
            TapRevenueMultiplier *= delta;
        }

        public void ChangeCostMultiplier(float delta)
        {
            CostMultiplier *= delta;
        }

        /// <summary>
        /// False while no status is loaded.
        /// </summary>
        public bool IsChestFull()
        {
            return GameStatus != null && GameStatus.current_box_coins >= GameStatus.box_capacity;
        }

        public void LoadData()
        {
            // Keeps a status that is already set and loads the saved one only when none exists.
            if (GameStatus == null)
            {
                GameStatus = IdleTools.MoneyTools.LoadGameStatu();
            }
            if (GameManager.Instance.isGoodUser())
            {
                // Order matters: SetupNewUserData reads Characters, so the characters must be
                // loaded first.
                SetupBusinessInfo();
                SetupCharacters();
                SetupDecorations();
                SetupContainer();
                SetupConsumption();
                // The key is set after the first setup, so the starter data runs once unless
                // PlayerPrefs are cleared.
                if (!PlayerPrefs.HasKey(Const.KEY_NEW_USER))
                {
                    SetupNewUserData();
                    PlayerPrefs.SetInt(Const.KEY_NEW_USER, 1);
                }
            }
            else
            {
                AppUnityBridge.Instance._GetMinerStatus();
                AppUnityBridge.Instance._FetchPropList();
            }
        }

        private void StartCount()
        {
            // Count runs immediately and then every second.
            InvokeRepeating("Count", 0, 1.0f);
        }


        public void RefreshMinerGameStatus(Entity.Game.MinerGameStatus minerGameStatus)
        {
            GameStatus = minerGameStatus;
            // Replaces the whole status object, then starts the game.
            gameStartEvent();
        }


        private void Awake()
        {
            Instance = this;
            // HammerHand must be assigned before Awake, or these lines throw.
            HammerHand.OnHammerStartPress += OnHammerStartPress;
            HammerHand.OnHammerEndPress += OnHammerEndPress;
            StartCount();
        }

        private void OnHammerStartPress()
        {
            if (PlayerPrefs.HasKey(Const.KEY_AUTO_MAKE) || !GameManager.Instance.isGoodUser())
            {
                return;
            }

            // Manual mode for good users: coins accrue only while the hammer is tapped. A press
            // starts the loop when none runs; later presses leave its wait running.
            GamePause = false;
            if (hammerCount == null)
            {
                hammerCount = StartCoroutine(CountOnHammerClick());
            }
            gameStartEvent();
        }

        IEnumerator CountOnHammerClick()
        {
            while (!GamePause)
            {
                // The flag is checked only after each one-second wait, so the loop adds one more
                // tick after pausing.
                yield return new WaitForSeconds(1);
                AddBoxCoins(GetCoinSpeed());
            }
            // Cleared so that the next press can start a new loop.
            hammerCount = null;
        }

        public long getChestFullIntervalTime()
        {
            // Seconds until full at the idle speed the chest fills at while away. For example,
            // (100 - 40) / 20 = 3. A production speed of zero is not guarded.
            var intervalValue = (GameStatus.box_capacity - GameStatus.current_box_coins) / (GameStatus.production_speed * (Money) IdleRevenueMultiplier);
            return intervalValue.ToLong();
        }

        private void OnHammerEndPress()
        {
            if (PlayerPrefs.HasKey(Const.KEY_AUTO_MAKE) || !GameManager.Instance.isGoodUser())
            {
                return;
            }

            // If a press comes before the loop's next check, GamePause is false again and the same
            // loop keeps running.
            GamePause = true;
            OnGamePause();
        }

        /// <summary>
        /// Acts only in auto-make mode: it restarts when there is room and otherwise reports full
        /// again.
        /// </summary>
        public void AutoMake()
        {
            if (PlayerPrefs.HasKey(Const.KEY_AUTO_MAKE))
            {
                if (!IsChestFull())
                {
                    gameStartEvent();
                }
                else
                {
                    chestFullEvent();
                }
            }
        }


        private void Count()
        {
            // Auto-make mode and other users earn every second, while manual good users earn only
            // through CountOnHammerClick.
            if (PlayerPrefs.HasKey(Const.KEY_AUTO_MAKE) || !GameManager.Instance.isGoodUser())
            {
                AddBoxCoins(GetCoinSpeed());
            }
        }

        public void AddBoxCoins(Money extraMoney)
        {
            if (GameStatus == null)
            {
                return;
            }

            Money totalCoins = GameStatus.current_box_coins + extraMoney;
            // The box is clamped at capacity, and chestFullEvent fires on every add that reaches
            // it, including each tick while already full. Example: capacity 100 with 95 held,
            // adding 10 gives 100 and the event.
            if (totalCoins >= GameStatus.box_capacity)
            {
                GameStatus.current_box_coins = GameStatus.box_capacity;
                chestFullEvent();
            }
            else
            {
                GameStatus.current_box_coins = totalCoins;
            }
        }

        public void EmptyBoxCoins()
        {
            // Drops the coins without adding them to CurrentMoney and raises no event.
            GameStatus.current_box_coins = 0;
        }

        public Money GetCoinSpeed()
        {
            // A value above 1 means a tap burst is running.
            if (TapRotationalSpeed > 1)
            {
                if (GameManager.Instance.isGoodUser())
                {
                    // Example: speed 10, idle multiplier 1, tap multiplier 3 and rotational speed
                    // 3 give 30, and rotational speed 1.5 gives 15.
                    return GameStatus.production_speed * (Money) IdleRevenueMultiplier *
                           (Money) (TapRevenueMultiplier * TapRotationalSpeed / 3);
                }
                else
                {
                    // While tapping, other users add extra_coin_speed to the plain production
                    // speed, with no multipliers.
                    return GameStatus.production_speed + GameStatus.extra_coin_speed;
                }
            }
            else
            {
                return GameStatus.production_speed * (Money) IdleRevenueMultiplier;
            }
        }

        public void SaveData()
        {
            // The offline speed is the idle speed, without tap bonuses.
            GameStatus.OfflineProductionSpeed = GameStatus.production_speed * (Money) IdleRevenueMultiplier;
            // Only these five fields are copied into the saved status.
            var minerGameStatus = new Entity.Game.MinerGameStatus
            {
                CurrentMoney = GameStatus.CurrentMoney,
                diamondNumber = GameStatus.diamondNumber,
                current_box_coins = GameStatus.current_box_coins,
                box_capacity = GameStatus.box_capacity,
                OfflineProductionSpeed = GameStatus.OfflineProductionSpeed,
            };
            IdleTools.MoneyTools.SaveGameStatu(minerGameStatus);
            // Each idle item then saves its own state.
            IdleItems.ForEach(it => it.Save());
        }

        private void SetupCharacters()
        {
            var characterArray = Resources.LoadAll("Characters/", typeof(Character));
            // At least one character is required, and none throws.
            if (characterArray == null || characterArray.Length == 0)
            {
                throw new System.Exception("Resources/Characters 下必须至少有一个 Character实例");
            }

            Characters = new List<Character>(characterArray.Length);
            foreach (Character character in characterArray)
            {
                var r = character as Character;
                r.Load();
                Characters.Add(r);
            }

            // Sorted by ascending order, so Characters[0] is the starter character that
            // SetupNewUserData unlocks.
            Characters.Sort((a, b) => a.order.CompareTo(b.order));
            Characters.ForEach(it => IdleItems.Add(it));
        }

        public void SetupDecorations()
        {
            // Unlike the other setups, an empty Decorations folder is allowed and gives an empty
            // list.
            var deecorationArray = Resources.LoadAll<Decoration>("Decorations/");
            Decorations = new List<Decoration>(deecorationArray.Length);
            foreach (Decoration d in deecorationArray)
            {
                var r = d;
                r.Load();
                Decorations.Add(r);
            }

            Decorations.Sort((a, b) => a.order.CompareTo(b.order));
            Decorations.ForEach(it => IdleItems.Add(it));
        }

        public void SetupContainer()
        {
            var containerArray = Resources.LoadAll("Containers/", typeof(Container));
            // Exactly one container is required, and zero or several throw.
            if (containerArray == null || containerArray.Length != 1)
            {
                throw new System.Exception("Resources/Containers 下必须只有一个Decoration 实例");
            }

            Container = containerArray[0] as Container;
            Container.Load();
            IdleItems.Add(Container);
            // Applies the container's sprite to the resource that shares its id.
            GameManager.Instance.OnResChanged(Container.id,Container.PropSprite());
        }

        public void SetupConsumption()
        {
            var consumptionArray = Resources.LoadAll<Entity.Game.Base.BaseConsumption>("Consumptions/");
            if (consumptionArray == null || consumptionArray.Length == 0)
            {
                throw new System.Exception("Resources/Consumptions 下必须至少一个Consumptionable 实例");
            }

            Consumptions = new List<Entity.Game.Base.BaseConsumption>(consumptionArray.Length);
            foreach (Entity.Game.Base.BaseConsumption d in consumptionArray)
            {
                d.Load();
                Consumptions.Add(d);
            }

            Consumptions.Sort((a, b) => a.order.CompareTo(b.order));
            Consumptions.ForEach(it => IdleItems.Add(it));
        }


        /// <summary>
        /// Unlocks only a character with the same id that is still at level 0, and charges the cost
        /// read after Upgrade. An unlocked character is left alone.
        /// </summary>
        public void UnlockCharacter(Character character)
        {
            foreach (Character it in Characters)
            {
                if (it.id != character.id || it.State.level !=0)
                {
                    continue;
                }

                it.Upgrade();
                GameManager.Instance.LoseMoney(it.CurrentCost());
            }
        }

        /// <summary>
        /// The target must be unlocked, at a level above 0. It becomes active and its revenue is
        /// added to production, and the previously active character, if any, is turned off with its
        /// revenue subtracted. Choosing the active character again does nothing, and if several are
        /// active, only the last one found is turned off.
        /// </summary>
        public void SwitchCharacter(Character character)
        {
            Character currentActiveCharacter = null;
            Character toSwitchCharacter = null;
            foreach (Character it in Characters)
            {
                if (it.id == character.id && it.State.level > 0)
                {
                    toSwitchCharacter = it;
                }

                if (it.State.active)
                {
                    currentActiveCharacter = it;
                }
            }

            if (currentActiveCharacter != null && toSwitchCharacter != null &&
                currentActiveCharacter.id == toSwitchCharacter.id)
            {
                return;
            }

            // A locked or unknown target changes nothing.
            if (!toSwitchCharacter)
            {
                return;
            }

            toSwitchCharacter.State.active = true;
            ChangeProductionSpeed(toSwitchCharacter.CurrentRevenue());
            GameManager.Instance.OnResChanged("Hand", character.PropSprite());
            GameManager.Instance.OnAdronmentApplied("Character",character.Name());
            if (!currentActiveCharacter)
            {
                return;
            }

            currentActiveCharacter.State.active = false;
            ChangeProductionSpeed((Money) 0 - currentActiveCharacter.CurrentRevenue());
        }

        private void SetupBusinessInfo()
        {
            var businessArray = Resources.LoadAll("Businesses/", typeof(RevenueInfo));
            if (businessArray == null || businessArray.Length == 0)
            {
                throw new System.Exception("Resources/Businesses 下必须至少有一个生产模型");
            }

            BusinessInfos = new List<RevenueInfo>(businessArray.Length);
            foreach (RevenueInfo businessInfo in businessArray)
            {
                var r = businessInfo as RevenueInfo;
                r.Load();
                BusinessInfos.Add(r);
            }

            BusinessInfos.Sort((a, b) => a.order.CompareTo(b.order));
            BusinessInfos.ForEach(it => IdleItems.Add(it));
        }

        /// <summary>
        /// Relies on at least one character, which SetupCharacters ensures. Unlocking must come
        /// before switching, because switching ignores level-0 characters.
        /// </summary>
        public void SetupNewUserData()
        {
            Character first = Characters[0];
            UnlockCharacter(first);
            SwitchCharacter(first);
            // The starting money replaces any saved amount.
            GameStatus.CurrentMoney = new Money(1000);
            GameManager.Instance.CollectMoney();
        }


        public int ChangeDiamond(int diamond)
        {
            // Returns the new total, and a negative value spends diamonds with no floor.
            return GameStatus.diamondNumber += diamond;
        }

        /// <summary>
        /// Good users move the box into CurrentMoney and empty it, while other users forward the
        /// info to the host and leave the box as it is.
        /// </summary>
        public void _CollectMiner( Entity.Game.MinerGameCollectInfo minerGameCollectInfo)
        {
            if (GameManager.Instance.isGoodUser())
            {
                GameStatus.CurrentMoney += GameStatus.current_box_coins;
                GameManager.Instance.CollectMoney();
                GameStatus.current_box_coins = (Money) 0;
            }
            else
            {
                AppUnityBridge.Instance._CollectMiner(minerGameCollectInfo);
            }

            // Manual good users pause after collecting until the next tap, and everyone else
            // restarts at once.
            if(!PlayerPrefs.HasKey(Const.KEY_AUTO_MAKE) && GameManager.Instance.isGoodUser())
            {
                OnGamePause();
            }
            else
            {
                gameStartEvent();
            }
        }
    }
}
