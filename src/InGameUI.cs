/*
 * Drives the in-game HUD each frame: distance, speed, run clock, best scores, and health and
 * energy fills, all read from the object tagged Player, plus the pause flow. Pausing freezes
 * Time.timeScale and hides the HUD. Unpausing plays a three-second countdown on unscaled time
 * before time and the HUD return. The animator's OnUI flag is set by the intro, by pausing and by
 * game over. The game-over screen appears two seconds after GameManager.gameOver turns true. The
 * power-up methods forward to PowerUpHUD entries under powerUpParent and to the child
 * PowerUpButton.
 */
using UnityEngine.UI;
using UnityEngine;

public class InGameUI : MonoBehaviour
{
    [SerializeField] Image healthBar;
    [SerializeField] Image energyBar;
    [SerializeField] Text farthestRun;
    [SerializeField] Text speedText;
    [SerializeField] Text clockText;
    [SerializeField] Text bestRun;
    [SerializeField] Text bestTime;
    [SerializeField] GameObject uiPaused;
    [SerializeField] Image timerImg;
    [SerializeField] GameObject panel;
    [SerializeField] GameObject gameOverUI;

    //Power Ups
    [SerializeField] GameObject powerUp;
    [SerializeField] GameObject powerUpParent;

    //Components
    GameObject player;
    PlayerStats playerStats;
    private string minute;
    private string second;
    private float clock;
    private Animator anim;
    private float introTimer;
    private float gameOverTimer;

    [HideInInspector] public bool paused;

    private float timer;
    private bool timerBool;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerStats = player.GetComponent<PlayerStats>();
        anim = GetComponent<Animator>();
        anim.SetBool("OnUI", false);
        gameOverUI.SetActive(false);
        uiPaused.SetActive(false);
    }

    
    // Update is called once per frame
    void Update()
    {
        //UI
        Score();
        GameOver();
        Best();
        PausedSystem();
        if (paused == false)
        {
            StartPhase();
        }


        //Game
        if (GameManager.gameOver == false)
        {
            Clock();
        }
        HealthNEnergy();

        // introRunning stays true until the three-second intro ends, so Escape cannot pause during
        // the intro or while the panel is hidden by the countdown.
        if (introRunning == false && Input.GetKeyDown(KeyCode.Escape) && panel.activeSelf)
        {
            PausedButton();
            FindObjectOfType<MusicPlayer>().PausedOrUnpaused();
        }
    }

    private void GameOver()
    {
        if (GameManager.gameOver)
        {
            // This counts only while the game is over, in scaled time. The screen shows on the
            // first frame after more than 2 seconds have built up.
            gameOverTimer += Time.deltaTime;
            if (gameOverTimer > 2f)
            {
                gameOverUI.SetActive(true);
            }
        }
    }

    bool introRunning = true;
    void StartPhase()
    {
        introTimer += Time.deltaTime;
        if (GameManager.gameOver)
        {
            anim.SetBool("OnUI", false);
            return;
        }
        // The HUD slides in once, three seconds after the scene starts; introRunning keeps it from
        // retriggering.
        if (introTimer > 3f && introRunning) 
        {
            anim.SetBool("OnUI", true);
            introRunning = false;
        }
    }

    public void PausedButton()
    {
        paused = !paused;
    }

    private void PausedSystem()
    {
        if (paused)
        {
            // While paused, this block runs every frame, so timer and timerBool are re-armed to a
            // full 3-second countdown. The countdown only starts running once paused turns false.
            Time.timeScale = 0;
            anim.SetBool("OnUI", false);
            uiPaused.SetActive(true);
            timer = 3f;
            timerBool = true;
        }
        if (!paused)
        {
            if (timer > 0f && timerBool)
            {
                panel.SetActive(false);
                timerImg.gameObject.SetActive(true);
                // unscaledDeltaTime is needed because timeScale is still 0 at this point.
                // fillAmount drains from 1 to 0; for example, 1.5 s left gives 0.5.
                timer -= Time.unscaledDeltaTime;
                timerImg.fillAmount = timer / 3f;
            }

            // Resumes once the countdown reaches zero.
            if (timer <= 0 && timerBool)
            {
                Time.timeScale = 1;
                anim.SetBool("OnUI", true);
                panel.SetActive(true);
                timerImg.gameObject.SetActive(false);
                uiPaused.SetActive(false);
                timerBool = false;
            }
        }
    }

    private bool go;

    void Score()
    {
        // Distance is the player's x position, rounded and padded to six digits; for example, x =
        // 1234.6 gives 001235m.
        farthestRun.text = LeadingZero(Mathf.RoundToInt(player.transform.position.x), 6) + "m";
        // Multiplies by 3.6, the m/s to km/h factor; for example, a speed of 10 shows 36km/h.
        speedText.text = "" + Mathf.Round(player.GetComponent<PlayerControl>().speed * 3.6f) + "km/h";
    }

    void Clock()
    {
        // Subtracts the three-second intro so the clock starts near zero when the HUD slides in.
        // Convert.ToInt32 rounds to the nearest whole number: 128.6 s since load gives 125.6, then
        // 126, shown as 02:06.
        clock = Time.timeSinceLevelLoad - 3f;
        minute = LeadingZero(System.Convert.ToInt32(clock) / 60, 2);
        second = LeadingZero(System.Convert.ToInt32(clock) % 60, 2);

        clockText.text = minute + ":" + second;
    }

    void HealthNEnergy()
    {
        // Health and Energy are clamped to 0..max by PlayerStats, so these ratios stay within the
        // 0..1 range fillAmount expects.
        healthBar.fillAmount = playerStats.Health / playerStats.maxHealth;
        energyBar.fillAmount = playerStats.Energy / playerStats.maxEnergy;
    }

    void Best()
    {
        //Score
        bestRun.text = LeadingZero(PlayerPrefs.GetInt("BestRun"), 6) + "m";
        // When no best has been saved, the keys fall back to 0 and "00:00", so the panel reads
        // 000000m and 00:00.
        bestTime.text = PlayerPrefs.GetString("BestTime", "00:00");
    }

    string LeadingZero(int n, int zeros)
    {
        // Pads with zeros to at least the given width and leaves longer numbers whole; (42, 6)
        // gives 000042, while (1234567, 6) stays 1234567.
        return n.ToString().PadLeft(zeros, '0');
    }

    //---------------------------------------------------------------------------------------------
    //Power Ups

    public void PowerUpUI(string name, Sprite sprite, float duration)
    {
        // The template's PowerUpHUD receives the data first. Instantiate then places a copy under
        // powerUpParent, which is where PowerUpUIDestroy and PowerUpCharges search.
        powerUp.GetComponentInChildren<PowerUpHUD>().CollectData(name, sprite, duration);
        Instantiate(powerUp, powerUpParent.transform);
    }

    public void PowerUpUIDestroy(string name)
    {
        PowerUpHUD[] powerUpsHUD = powerUpParent.GetComponentsInChildren<PowerUpHUD>();

        foreach (PowerUpHUD powerUp in powerUpsHUD)
        {
            // Matches on the GameObject name. Every matching entry is handled, not just the first.
            if (powerUp.name == name)
            {
                powerUp.DestroyThis(0);
            }
        }
    }

    public void PowerUpCharges(string name, int count)
    {
        PowerUpHUD[] powerUpsHUD = powerUpParent.GetComponentsInChildren<PowerUpHUD>();
        foreach (PowerUpHUD powerUp in powerUpsHUD)
        {
            if (powerUp.name == name)
            {
                powerUp.Count(count);
            }
        }
    }
    //Power Up Button
    public void PowerUpBut(string name, Sprite sprite)
    {
        // These button methods all act on the first PowerUpButton that GetComponentInChildren
        // finds under this object.
        gameObject.GetComponentInChildren<PowerUpButton>().GetData(name, sprite);
    }

    public void PowerUpUsed()
    {
        gameObject.GetComponentInChildren<PowerUpButton>().Used();
    }

    public bool PowerUpButPressed()
    {
        return gameObject.GetComponentInChildren<PowerUpButton>().Pressed();
    }

    public bool PowerUpHasSpace()
    {
        return gameObject.GetComponentInChildren<PowerUpButton>().hasSpace;
    }

    public bool PowerUpNotUsed()
    {
        return gameObject.GetComponentInChildren<PowerUpButton>().NotUsed();
    }

    public void PowerUpDelete()
    {
        gameObject.GetComponentInChildren<PowerUpButton>().notUsed = true;
    }
}
