/*
 * Plays every game sound effect through one shared AudioSource. Each screen calls its own init
 * method first, which finds the source and loads just the clips that screen needs from Resources.
 * After that, the play methods fire one-shot clips. Each play method is gated by button_sound, and
 * the Donald tick is also gated by donald_tick_sound. Muting deactivates the source's GameObject
 * and leaves the flags alone.
 */
using UnityEngine;

/// <summary>
/// 声音播放
/// </summary>
public class SoundManager : Singleton<SoundManager> {

    /// <summary>
    /// Every play method plays through this one source, so it must be assigned by one of the init
    /// methods before any sound is requested. Once found it is kept: muting deactivates GameSound,
    /// and Find does not see inactive objects.
    /// </summary>
    private AudioSource menuAnceSound;
    /// <summary>
    /// Each clip stays null until an init method that loads it has run. For example, after initSpin
    /// alone the slot and Donald clips are still unloaded.
    /// </summary>
    private AudioClip btnDown;
    private AudioClip btnUp;
    private AudioClip spinTick;
    private AudioClip btnNotWork;
    private AudioClip slotRotation;
    private AudioClip slotStop1;
    private AudioClip slotStop2;
    private AudioClip slotStop3;
    private AudioClip AppStart;
    private AudioClip buy_upgrade;
    private AudioClip character_upgrade;
    private AudioClip coin_appear;
    private AudioClip coin_into_box;
    private AudioClip get_gold;
    private AudioClip make_more_click;
    private AudioClip tap_change;
    private AudioClip TrumpReallyRich;
    private AudioClip DonaldTick;

    //按钮声音
    private bool button_sound = true;
    /// <summary>
    /// This is a second gate that applies only to playDonaldTick. It is set through
    /// changeDonaldTick.
    /// </summary>
    private bool donald_tick_sound = true;

    /// <summary>
    /// Loads the union of what initSpin and initSlot load: the button clips, the spin tick and the
    /// slot rotation and stop clips.
    /// </summary>
    public void init() {
        if (menuAnceSound == null) menuAnceSound = GameObject.Find ("GameSound").GetComponent<AudioSource> ();
        btnDown = Resources.Load<AudioClip>("Sounds/spin_button_down"); 
        btnUp = Resources.Load<AudioClip>("Sounds/spin_button_up");
        btnNotWork = Resources.Load<AudioClip>("Sounds/spin_button_not_work"); 
        spinTick = Resources.Load<AudioClip>("Sounds/spin_tick_sound"); 
        slotRotation = Resources.Load<AudioClip>("Sounds/slots_rotation"); 
        slotStop1 = Resources.Load<AudioClip>("Sounds/slots_stop1"); 
        slotStop2 = Resources.Load<AudioClip>("Sounds/slots_stop2");
        slotStop3 = Resources.Load<AudioClip>("Sounds/slots_stop3");
    }

    /// <summary>
    /// Loads only the spin tick and the coin_appear clip.
    /// </summary>
    public void initStartSpin() {
        if (menuAnceSound == null) menuAnceSound = GameObject.Find ("GameSound").GetComponent<AudioSource> ();
        spinTick = Resources.Load<AudioClip>("Sounds/spin_tick_sound"); 
        coin_appear = Resources.Load<AudioClip>("Sounds/donald/coin_appear");
    }

    public void initSpin() {
        if (menuAnceSound == null) menuAnceSound = GameObject.Find ("GameSound").GetComponent<AudioSource> ();
        btnDown = Resources.Load<AudioClip>("Sounds/spin_button_down"); 
        btnUp = Resources.Load<AudioClip>("Sounds/spin_button_up"); 
        btnNotWork = Resources.Load<AudioClip>("Sounds/spin_button_not_work"); 
        spinTick = Resources.Load<AudioClip>("Sounds/spin_tick_sound"); 
    }

    public void initSlot() {
        if (menuAnceSound == null) menuAnceSound = GameObject.Find ("GameSound").GetComponent<AudioSource> ();
        btnDown = Resources.Load<AudioClip>("Sounds/spin_button_down"); 
        btnUp = Resources.Load<AudioClip>("Sounds/spin_button_up"); 
        btnNotWork = Resources.Load<AudioClip>("Sounds/spin_button_not_work"); 
        slotRotation = Resources.Load<AudioClip>("Sounds/slots_rotation"); 
        slotStop1 = Resources.Load<AudioClip>("Sounds/slots_stop1");
        slotStop2 = Resources.Load<AudioClip>("Sounds/slots_stop2");
        slotStop3 = Resources.Load<AudioClip>("Sounds/slots_stop3");
    }

    /// <summary>
    /// Loads every clip under Sounds/donald plus the shared spin tick. Coin_appear is also loaded
    /// by initStartSpin.
    /// </summary>
    public void initDonald() {
        if (menuAnceSound == null) menuAnceSound = GameObject.Find ("GameSound").GetComponent<AudioSource> ();
        spinTick = Resources.Load<AudioClip>("Sounds/spin_tick_sound"); 
        AppStart = Resources.Load<AudioClip>("Sounds/donald/AppStart");
        buy_upgrade = Resources.Load<AudioClip>("Sounds/donald/buy_upgrade");
        character_upgrade = Resources.Load<AudioClip>("Sounds/donald/character_upgrade");
        coin_appear = Resources.Load<AudioClip>("Sounds/donald/coin_appear");
        coin_into_box = Resources.Load<AudioClip>("Sounds/donald/coin_into_box");
        get_gold = Resources.Load<AudioClip>("Sounds/donald/get_gold");
        make_more_click = Resources.Load<AudioClip>("Sounds/donald/make_more_click");
        tap_change = Resources.Load<AudioClip>("Sounds/donald/tap_change");
        TrumpReallyRich = Resources.Load<AudioClip>("Sounds/donald/TrumpReallyRich");
        DonaldTick = Resources.Load<AudioClip>("Sounds/donald/Tick");
    }


    /// <summary>
    /// This reports button_sound, not whether the source is active. After
    /// ChangeButtonMusicStatus(false) it still returns true.
    /// </summary>
    public bool ButtonMusicStatus
    {
        get
        {
            return button_sound;
        }
    }

    /// <summary>
    /// 控制播放音乐
    /// </summary>
    public void ChangeButtonMusicStatus(bool state)
    {
        // Muting is done by deactivating the source's GameObject. The button_sound flag is left as
        // it is, so later play calls still pass their gate.
        menuAnceSound.gameObject.SetActive (state);
    }
	
    /// <summary>
    /// 按钮按下音效
    /// </summary>
    public void playBtnDown() {
		if (button_sound) {
			// Button and slot-stop clips use volume scale 1. The spin tick and slot rotation use
			// 0.8.
			menuAnceSound.PlayOneShot(btnDown, 1);
		}
    }

    /// <summary>
    /// 按钮无效音效
    /// </summary>
    public void playBtnNotWork() {
		if (button_sound) {
			menuAnceSound.PlayOneShot(btnNotWork, 1);
		}
    }
	
    /// <summary>
    /// 按钮弹起音效
    /// </summary>
    public void playBtnUp() {
		if (button_sound) {
			menuAnceSound.PlayOneShot(btnUp, 1);
		}

    }
	/// <summary>
	/// 铜板滚动声音
	/// </summary>
	public void playSpinTick() {
		if (button_sound) {
			// This is the only tick used by both the start wheel and the Donald screen. It is
			// played at the reduced volume scale.
			menuAnceSound.PlayOneShot(spinTick, 0.8f);
		}
    }

	/// <summary>
	/// 老虎机滚动声音
	/// </summary>
	public void playSlotRotation() {
		if (button_sound) {
			menuAnceSound.PlayOneShot(slotRotation, 0.8f);
		}
    }

	/// <summary>
	/// 老虎机停止声音 slotStop1
	/// </summary>
	public void playSlotStop1() {
		if (button_sound) {
			menuAnceSound.PlayOneShot(slotStop1, 1);
		}
    }

	/// <summary>
	/// 老虎机停止声音  slotStop2
	/// </summary>
	public void playSlotStop2() {
		if (button_sound) {
			menuAnceSound.PlayOneShot(slotStop2, 1);
		}
    }

	/// <summary>
	/// 老虎机停止声音   slotStop3
	/// </summary>
	public void playSlotStop3() {
		if (button_sound) {
			menuAnceSound.PlayOneShot(slotStop3, 1);
		}
    }

    public void playAppStart() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(AppStart, 1);
        }
    }

    public void playBuyUpgrade() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(buy_upgrade, 1);
        }
    }

    public void playCharacterUpgrade() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(character_upgrade, 1);
        }
    }

    public void playCoinAppear() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(coin_appear, 1);
        }
    }

    public void playCoinIntoBox() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(coin_into_box, 1);
        }
    }

    public void playGetGold() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(get_gold, 1);
        }
    }

    public void playMakeMoreClick() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(make_more_click, 1);
        }
    }

    public void playTapChange() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(tap_change, 1);
        }
    }

    public void playTrumpReallyRich() {
        if (button_sound) {
            menuAnceSound.PlayOneShot(TrumpReallyRich, 1);
        }
    }

    public void changeDonaldTick(bool open) {
        donald_tick_sound = open;
    }

    public void playDonaldTick() {
        // Both flags must be true for this call to play.
        if (button_sound && donald_tick_sound) {
            menuAnceSound.PlayOneShot(DonaldTick, 1);
        }
    }
}
