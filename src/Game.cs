/*
 * Runs a timed round: an animal is brought in, the player pats or smashes it through the player
 * controller, lifts the hand to send it away, and a new one enters until time runs out. Game is a
 * state machine. OnUpdateState polls the current state and requests changes with SetState, which
 * only queues them. Update applies the queued state at the end of the frame and calls
 * OnEnterState. Pats pause the clock, add time up to the limit and raise the score. Smashes change
 * the time by m_bonusTimePerFailedPat. Remaining time drives the frustration meter, and the pat
 * count and collected polaroid sprites appear on the game-over screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One animal variety. Each time an animal enters, Game picks an entry at random from m_animals and
/// passes it to Animal.Enter.
/// </summary>
[System.Serializable]
public class AnimalType
{
   public Sprite m_idle;
   public Sprite m_pat;
   public Sprite m_dead;

   public AudioCue m_cuePat;

   [Tooltip( "Specifies the height of the head of the animal to calc where hand pats... maybe?" )]
   public float m_headHeight = 10.0f;
}

public class Game : Singleton< Game >
{
    /// <summary>
    /// Flow is Start, then Enter once the hand is first lifted. Enter goes to Wait, or a pat or
    /// smash sends it to Action. Lifting the hand in Action goes to Exit, and Exit returns to Enter
    /// when the exit animation ends. Any state except Start can reach GameOver once time runs out.
    /// </summary>
    private enum eState
    {
        Start,
        Enter,
        Wait,
        Action,
        Exit,
        GameOver
    }

    private eState m_state = eState.Start;
    /// <summary>
    /// Differs from m_state only between a SetState call and the end of that frame's Update. If
    /// SetState is called several times in one frame, the last call wins.
    /// </summary>
    private eState m_queuedState = eState.Start;

   private Monster m_monster = null;
    private Animal m_animal = null;
    
    [SerializeField]
    private CameraShakeData m_smashCameraShake;

    [SerializeField]
    private List<AnimalType> m_animals;
    
    [SpaceAttribute(5)]
    [SerializeField]
    private Animal m_prefabAnimal = null;

    [SerializeField]
    private UI m_prefabUI = null;

    [SerializeField]
    private PlayerController m_prefabPlayerController = null;

    [SerializeField]
    private GameObject m_prefabTextPat = null;

    [SerializeField]
    private GameObject m_prefabTextSmash = null;

    [SerializeField]
    private GameObject m_prefabTextPatPoints = null;

    [SerializeField]
    private GameObject m_prefabTextSmashPoints = null;

    [SerializeField]
    private Polaroid m_prefabPolaroid = null;

    [SerializeField]
    private GameObject m_prefabPolaroidFlashEffect = null;

   [SerializeField]
   private AudioCue m_cueDocPositive;
   [SerializeField]
   private AudioCue m_cueDocNegative;
   [SerializeField]
   private AudioCue m_cueFrankieHappy;
   [SerializeField]
   private AudioCue m_cueFrankieSad;
   [SerializeField]
   private AudioCue m_cueSmash;
   [SerializeField]
   private AudioCue m_cueCamera;
   [SerializeField]
   private AudioCue m_cueEnter;
   [SerializeField]
   private AudioCue m_cueExit;

    [SerializeField]
    private ParticleSystem m_bloodSplatParticleSystem;

   [SerializeField]
   private ParticleSystem m_eyeballParticleSystem;

    [SerializeField]
    private float m_timeLimit = 30;

    /// <summary>
    /// Seconds the countdown is frozen after each pat, before time starts dropping again.
    /// </summary>
    [SerializeField]
    private float m_pauseTimerPerSuccessfulPat = 2;

    [SerializeField]
    private float m_bonusTimePerSuccessfulPat = 5;

    /// <summary>
    /// Added to the remaining time on a smash. The negative default removes time.
    /// </summary>
    [SerializeField]
    private float m_bonusTimePerFailedPat = -5;

    /// <summary>
    /// Each entry is a format string: {0} receives the pat count, and "#REPLACEME" is replaced with
    /// the score colour as a hex value.
    /// </summary>
    [SerializeField]
    [Multiline(6)]
    private string[] m_gameOverStrings;

    [SerializeField]
    private float m_gameOverWaitTime = 3;

    [SerializeField]
    private Color m_gameOverScoreColour;

   private float m_timeRemaining;
   private int m_pats;
   private UI m_UI;
   private PlayerController m_playerController;
   private float m_timeInState;
   private float m_pauseTimerTimer;
   /// <summary>
   /// The dialog line that is playing, faded out before the next one starts so lines don't overlap.
   /// </summary>
   private AudioSource m_audioSourceCurrentDialog;
    
    [SerializeField]
    private Vector2 m_patTextSpawnPos = Vector2.zero;

    [SerializeField]
    private Vector2 m_smashTextSpawnPos = Vector2.zero;

    [SerializeField]
    private Vector2 m_patPointsTextSpawnPos = Vector2.zero;

    [SerializeField]
    private Vector2 m_smashPointsTextSpawnPos = Vector2.zero;

    /// <summary>
    /// Rotation range in degrees about Z, shared by the pat text, smash text and both points texts.
    /// </summary>
    [SerializeField]
    private MinMaxRange m_patTextSpawnAngle = new MinMaxRange();

    /// <summary>
    /// Filled through AddPolaroidSprite during play and handed to the UI at game over.
    /// </summary>
    private List<Sprite> m_polaroidSprites = new List<Sprite>();

    /// <summary>
    /// Polaroid spawn X and Y are each sampled uniformly inside this rectangle.
    /// </summary>
    [SerializeField]
    private Rect m_polaroidSpawnPos;

    [SerializeField]
    private MinMaxRange m_polaroidSpawnAngle = new MinMaxRange();

    private void Awake()
    {
        SetSingleton();
        // Both are created in Awake so Start can already wire the strength indicator and show the
        // title screen.
        m_UI = Instantiate( m_prefabUI ) as UI;
        m_playerController = Instantiate( m_prefabPlayerController ) as PlayerController;
    }

    private void Start()
    {
        m_timeRemaining = m_timeLimit;

        m_playerController.SetStrengthIndicator( m_UI.GetStrengthIndicator() );

        // If the scene has no Animal, this stays null and the Start state instantiates one from
        // the prefab on the first lift.
        m_monster = FindObjectOfType< Monster >();
        m_animal = FindObjectOfType< Animal >();

        m_UI.ShowScreen( UI.ScreenId.Title );
    }

    private void Update()
    {
        // The clock only runs once play has left the Start state.
        if( m_state != eState.Start )
        {
            // While a pat pause is active, the countdown is frozen. Any leftover below zero is not
            // carried into the countdown.
            if( m_pauseTimerTimer > 0 )
            {
                m_pauseTimerTimer -= Time.deltaTime;
            }
            else
            {
                m_timeRemaining -= Time.deltaTime;
                
                if( m_timeRemaining < 0 )
                {
                    // out of time
                    m_timeRemaining = 0;
                }
            }
        }
        
        // The UI is refreshed every frame, including during Start and GameOver.
        m_UI.SetFrustration( ConvertTimeToFrustrationPercent() );
        m_UI.SetScore( m_pats );

        OnUpdateState();
        
        m_timeInState += Time.deltaTime;

        // The transition is applied after this frame's state logic, so OnEnterState runs once per
        // change and the new state's logic first runs next frame.
        if( m_queuedState != m_state )
        {
            eState oldState = m_state;
            m_state = m_queuedState;

            OnEnterState( oldState, m_state );
        }
    }

    /// <summary>
    /// Everything up to the first yield runs inside the StartCoroutine call, so the score, time
    /// bonus and switch to Action take effect in the same frame. The flash comes 0.05 s later and
    /// the polaroid 0.25 s after that.
    /// </summary>
    private IEnumerator OnPat()
    {
        m_pauseTimerTimer = m_pauseTimerPerSuccessfulPat;

        // bonus for patting!
        m_timeRemaining += m_bonusTimePerSuccessfulPat;

        // clamp time
        if( m_timeRemaining > m_timeLimit )
        {
            // For example, a limit of 30, 27 s remaining and a bonus of 5 give 32, which is cut
            // back to 30.
            m_timeRemaining = m_timeLimit;
        }

        // add score
        m_pats++;

        m_animal.Pat();
        m_monster.Pat();

        SetState( eState.Action );

      // The current dialog is faded first so the positive line replaces it rather than
      // overlapping.
      SystemAudio.StopFade( m_audioSourceCurrentDialog );
      m_audioSourceCurrentDialog = SystemAudio.Play( m_cueDocPositive );

      m_cueFrankieHappy.Play();

        // spawn UI
        Instantiate( m_prefabTextPat, m_patTextSpawnPos, Quaternion.Euler( 0.0f, 0.0f, m_patTextSpawnAngle.GetRandom() ) );
        Instantiate( m_prefabTextPatPoints, m_patPointsTextSpawnPos, Quaternion.Euler( 0.0f, 0.0f, m_patTextSpawnAngle.GetRandom() ) );

        // wait a small amount of time
        yield return new WaitForSeconds(0.05f);

        // apply flash effect
        Instantiate( m_prefabPolaroidFlashEffect );
        m_cueCamera.Play();
        // wait a small amount of time
        yield return new WaitForSeconds(0.25f);
      
        // spawn polaroid
        Instantiate( m_prefabPolaroid, new Vector2( Random.Range( m_polaroidSpawnPos.xMin, m_polaroidSpawnPos.xMax ),
                                                    Random.Range( m_polaroidSpawnPos.yMin, m_polaroidSpawnPos.yMax ) ),
                                        Quaternion.Euler( 0.0f, 0.0f, m_polaroidSpawnAngle.GetRandom() ) );
    }

    /// <summary>
    /// Has no yields and does all its work within the StartCoroutine call. The time change can push
    /// the remaining time below zero. For example, 3 s with -5 gives -2, which the countdown branch
    /// of Update later clamps to 0.
    /// </summary>
    private IEnumerator OnSmash()
    {
        // increase time on fail
        m_timeRemaining += m_bonusTimePerFailedPat;

      SystemAudio.StopFade( m_audioSourceCurrentDialog );
      m_audioSourceCurrentDialog = SystemAudio.Play( m_cueDocNegative );

      m_cueFrankieSad.Play();

        m_animal.Smash();
        m_monster.Smash();

        m_cueSmash.Play();

        m_bloodSplatParticleSystem.Emit( 20 );
        // Random.value lies in 0..1, so eyeballs appear on about half the smashes.
        if( Random.value > 0.5f ) // 50% chance for eyeball
        {
            m_eyeballParticleSystem.Emit( 2 );
        }
        // Looks up the camera shake on every smash, so the scene needs a CameraShake object.
        FindObjectOfType<CameraShake>().Shake( m_smashCameraShake );
        SetState( eState.Action );

        // spawn UI
        Instantiate( m_prefabTextSmash, m_smashTextSpawnPos, Quaternion.Euler( 0.0f, 0.0f, m_patTextSpawnAngle.GetRandom() ) );
        Instantiate( m_prefabTextSmashPoints, m_smashPointsTextSpawnPos, Quaternion.Euler( 0.0f, 0.0f, m_patTextSpawnAngle.GetRandom() ) );
       
        yield break;
    }

    private void OnUpdateState()
    {
        switch ( m_state )
        {
            case eState.Start:
                {
                    // In Start, only a lift matters. It brings in the first animal, creating one
                    // if none exists, or re-enables the one already present.
                    PlayerController.HitResult hitResult = m_playerController.UpdateControls();
                    if( hitResult == PlayerController.HitResult.Lifted )
                    {
                        if( m_animal == null )
                        {
                            GameObject animalGameObject = Instantiate( m_prefabAnimal.gameObject ) as GameObject;
                            m_animal = animalGameObject.GetComponent< Animal >();
                        }
                        else
                        {
                            // re-enable the animal
                            m_animal.enabled = true;
                        }

                        SetState( eState.Enter );
                    }   
                }
                break;
            case eState.Enter:
                {
                    // Every playing state checks for time-out before reading input, so no pat or
                    // smash is accepted once time has reached zero.
                    if( m_timeRemaining <= 0 )
                    {
                        SetState( eState.GameOver );
                    }
                    else if( m_timeInState > 0.2f )
                    {
                        // Pats and smashes are accepted only after 0.2 s in Enter.
                        PlayerController.HitResult hitResult = m_playerController.UpdateControls();
                        if( hitResult == PlayerController.HitResult.Pat )
                        {
                            StartCoroutine( OnPat() );
                        }
                        else if( hitResult == PlayerController.HitResult.Smash )
                        {
                            StartCoroutine( OnSmash() );
                        }
                    }
                    else if( m_animal.GetAnimComplete() )
                    {
                        // been done so move onto wait
                        SetState( eState.Wait );
                    }
                } 
                break;
            case eState.Wait:
                {
                    if( m_timeRemaining <= 0 )
                    {
                        SetState( eState.GameOver );
                    }
                    else
                    {
                        PlayerController.HitResult hitResult = m_playerController.UpdateControls();
                        if( hitResult == PlayerController.HitResult.Pat )
                        {
                            StartCoroutine( OnPat() );
                        }
                        else if( hitResult == PlayerController.HitResult.Smash )
                        {
                            StartCoroutine( OnSmash() );
                        }
                    }
                } 
                break;
            case eState.Action:
                {
                    // Game over here also waits for the animal's current animation to finish, so a
                    // pat or smash plays out first.
                    if( m_timeRemaining <= 0 && m_animal.GetAnimComplete() )
                    {
                        SetState( eState.GameOver );
                    }
                    else
                    {
                        PlayerController.HitResult hitResult = m_playerController.UpdateControls();
                        // Lifting the hand after an action sends the animal away.
                        if( hitResult == PlayerController.HitResult.Lifted )
                        {
                            // wait for anim!
                            SetState( eState.Exit );
                        }
                    }
                } 
                break;  
            case eState.Exit:
                {
                    if( m_timeRemaining <= 0 )
                    {
                        SetState( eState.GameOver );
                    }
                    else if( m_animal.GetAnimComplete() )
                    {
                        // When the exit animation ends, a new animal enters and a new random type
                        // is picked in OnEnterState.
                        SetState( eState.Enter );
                    }
                } 
                break;
            case eState.GameOver:
                {
                    // Any key restarts the scene, but only after m_gameOverWaitTime seconds so a
                    // held key can't skip the screen.
                    if( m_timeInState > m_gameOverWaitTime && Input.anyKeyDown )
                    {
                        Application.LoadLevel( "Game" );
                    }

                    // leave the screen!
                    if( m_animal.GetAnimComplete() )
                    {
                        // The animal is hidden once its exit animation finishes.
                        m_animal.gameObject.SetActive( false );
                    }
                }
                break;
        }
    }

    private void OnEnterState( eState oldState, eState newState )
    {
        // State changes are logged only in debug builds, and not for one specific OS user name.
        if( Debug.isDebugBuild && System.Environment.UserName != "DevUser" )
        {
            Debug.Log( "Entered state: " + newState.ToString() );
        }

        // Reset here so every state's timers count from its own entry.
        m_timeInState = 0;
            
        switch( newState )
        {
            case eState.Start:
                break;
            case eState.Enter:
                m_cueEnter.Play();
                // Random.Range with ints excludes the upper bound, so every entry of m_animals can
                // be picked.
                m_animal.Enter( m_animals[ Random.Range( 0, m_animals.Count ) ] );
                break;
            case eState.Exit:
                m_cueExit.Play();
                m_animal.Exit();
                break;
            case eState.Action:
                break;
            case eState.GameOver:
            {
                // A time-out during Exit already has the animal leaving, so Exit is not called a
                // second time.
                if( oldState != eState.Exit )
                {
                    m_animal.Exit();
                }

                m_UI.ShowScreen( UI.ScreenId.GameOver );

                string text = Utils.GetRandomArrayValue( m_gameOverStrings );

                // For example, with 7 pats, {0} in the chosen string becomes 7, and the
                // placeholder becomes '#' followed by the score colour's hex.
                text = text.Replace("#REPLACEME", "#" + m_gameOverScoreColour.ToHexStringRGB() );

                m_UI.SetGameOverText( string.Format( text, m_pats ) );

                m_UI.SetPolaroidSprites( m_polaroidSprites );
            }
                break;
        }

        // This second switch handles the state being left. Leaving Start swaps the title screen
        // for the main screen.
        switch( oldState )
        {
            case eState.Start:
                m_UI.ShowScreen( UI.ScreenId.Main );
                break;
        }
    }

    private void SetState( eState state )
    {
        // Only queues the change. Update applies it at the end of the current frame.
        m_queuedState = state;
    }
    
    public void AddPolaroidSprite( Sprite sprite )
    {
        m_polaroidSprites.Add( sprite );
    }

    private int ConvertTimeToFrustrationPercent()
    {
        // InverseLerp from the limit to 1 clamps to 0..1, so a full clock gives 0 and 1 s or less
        // gives 100. For example, limit 30 and 15.5 s remaining give (15.5 - 30) / (1 - 30) = 0.5,
        // which is 50.
        return Mathf.FloorToInt( 100 * Mathf.InverseLerp( m_timeLimit, 1, m_timeRemaining ) );
    }
}
