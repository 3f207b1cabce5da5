// The start's scenes: what Unity's editor would load, built in code through the stand-in's host calls.
// Art and sounds are blank, named placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders set components' private fields by name through Host.Set, so a renamed or misspelt
/// field string fails when the scene loads, not when it compiles.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The builders are only stored here; they run when Host.Load names their scene, and Load fails
    /// for a name that was never registered.
    /// </summary>
    public static void Register()
    {
        Host.AddScene( "Menu", BuildMenu );
        Host.AddScene( "Game", BuildGame );
    }

    /// <summary>
    /// Holds the keys for the given seconds of frames at 60 a second, then lets go.
    /// </summary>
    public static void Play( float seconds, params KeyCode[] keys )
    {
        Host.Hold( keys );
        // The count is seconds times 60, rounded, so 0.5 s runs 30 frames and 0.01 s rounds 0.6 up
        // to one frame; zero or a negative time runs none, though the keys are still pressed and
        // released.
        for( int frame = 0; frame < Math.Round( seconds * 60 ); frame++ )
        {
            Host.Frame( 1 / 60.0f );
        }
        Host.Hold();
    }

    private static void BuildMenu()
    {
        Add< Camera >( Make( "Main Camera" ) );
        Add< MenuFront >( Make( "MenuFront" ), "m_holdSpaceTime", 1 );
        Add< TextMesh >( Make( "Prompt" ), "text", "Hold Space to play" );
    }

    private static void BuildGame()
    {
        GameObject camera = Make( "Main Camera" );
        Add< Camera >( camera );
        Add< CameraShake >( camera );
        Add< Parallax >( Make( "Hills", sprite: "hills" ), "m_parralaxMultiplier", 0.25f );
        Add< Parallax >( Make( "Trees", sprite: "trees" ), "m_parralaxMultiplier", 0.5f );

        // Children are placed relative to their parent: the head at (0, 150) under the monster at
        // y -100 ends at world (0, 50).
        GameObject monster = Make( "Monster", y: -100 );
        SpriteRenderer head = Add< SpriteRenderer >( Make( "Head", monster, 0, 150 ), "sprite", Art( "head_idle" ) );
        // m_headSpriteIdle takes head.sprite, the very Sprite the head starts with, because each
        // Art call makes a new object.
        Add< Monster >( monster, "m_head", head, "m_headSpriteIdle", head.sprite, "m_headSpriteIdleUp", Art( "head_up" ),
                        "m_headSpritePat", Art( "head_pat" ), "m_headSpriteSmash", Art( "head_smash" ) );

        GameObject flash = Make( "Flash", sprite: "flash" );
        // Each inner object[] lists field names and values for one element of m_textLines, which
        // Host.Set builds as an object of the array's element type.
        Add< EffectText >( flash, "m_textLines", new[] { new object[] { "m_text", "" } }, "m_textMeshes", new TextMesh[ 0 ], "m_destroyAfterTime", 0.1f );
        // Host.Prefab below takes the polaroid out of the scene, so its Start, which photographs
        // the animal, runs only on copies made from m_prefabPolaroid.
        Polaroid polaroid = Add< Polaroid >( Make( "Polaroid", sprite: "polaroid" ) );
        // Copies made without a position rest at (150, -100), the point that Animal's Awake
        // records as its rest position.
        GameObject animal = Make( "Animal", null, 150, -100, sprite: "animal" );

        // Each object[] value becomes an object of its field's type with those fields set, and
        // numbers are converted to their fields' types, as with the int 10 given for m_strength;
        // the blood and eyeball emitters stand at the animal's (150, -100).
        Add< Game >( Make( "Game" ),
            "m_smashCameraShake", new object[] { "m_duration", 0.5f, "m_strength", 10 },
            "m_animals", new List< AnimalType > { Animal( "cat" ), Animal( "dog" ), Animal( "bunny" ) },
            "m_prefabAnimal", Host.Prefab( Add< Animal >( animal ) ),
            "m_prefabUI", Host.Prefab( BuildUI() ),
            "m_prefabPlayerController", Host.Prefab( BuildPlayerController() ),
            "m_prefabTextPat", BuildText( "TextPat", "Pat!", "Good monster!" ),
            "m_prefabTextSmash", BuildText( "TextSmash", "SMASH!", "Oh no!" ),
            "m_prefabTextPatPoints", BuildText( "TextPatPoints", "+5 s" ),
            "m_prefabTextSmashPoints", BuildText( "TextSmashPoints", "-5 s" ),
            "m_prefabPolaroid", Host.Prefab( polaroid ),
            "m_prefabPolaroidFlashEffect", Host.Prefab( flash ),
            "m_cueDocPositive", Cue( "doc_positive" ),
            "m_cueDocNegative", Cue( "doc_negative" ),
            "m_cueFrankieHappy", Cue( "monster_happy" ),
            "m_cueFrankieSad", Cue( "monster_sad" ),
            "m_cueSmash", Cue( "smash" ),
            "m_cueCamera", Cue( "camera" ),
            "m_cueEnter", Cue( "enter" ),
            "m_cueExit", Cue( "exit" ),
            "m_bloodSplatParticleSystem", Add< ParticleSystem >( Make( "Blood", null, 150, -100 ) ),
            "m_eyeballParticleSystem", Add< ParticleSystem >( Make( "Eyeballs", null, 150, -100 ) ),
            "m_gameOverStrings", new[] { "Out of patience after <color=#REPLACEME>{0}</color> pats.", "<color=#REPLACEME>{0}</color> pats, then the monster snapped." },
            "m_gameOverScoreColour", new Color( 1, 0.8f, 0 ),
            "m_patTextSpawnPos", new Vector2( 100, 150 ),
            "m_smashTextSpawnPos", new Vector2( 100, 150 ),
            "m_patPointsTextSpawnPos", new Vector2( -200, 200 ),
            "m_smashPointsTextSpawnPos", new Vector2( -200, 200 ),
            "m_patTextSpawnAngle", new object[] { "m_min", -15, "m_max", 15 },
            "m_polaroidSpawnPos", new Rect( -350, -250, 700, 100 ),
            "m_polaroidSpawnAngle", new object[] { "m_min", -20, "m_max", 20 } );
    }

    private static UI BuildUI()
    {
        GameObject ui = Make( "UI", ui: true );
        GameObject title = Make( "Title", ui, ui: true );
        GameObject main = Make( "Main", ui, ui: true );
        GameObject gameOver = Make( "GameOver", ui, ui: true );
        Add< Text >( title, "text", "Lift the hand (Up) to start" );
        Image[] polaroids = new Image[ 3 ];
        for( int i = 0; i < polaroids.Length; i++ )
        {
            polaroids[ i ] = Add< Image >( Make( "GameOverPolaroid" + i, gameOver, -200 + 200 * i, -100, true ) );
        }

        GameObject indicator = Make( "StrengthIndicator", ui, 350, 0, true );
        // indicator.transform is a RectTransform because ui is true, and Set finds fields on the
        // object's runtime type, so sizeDelta resolves.
        Host.Set( indicator.transform, "sizeDelta", new Vector2( 20, 100 ) );
        Add< ChargeStrengthIndicator >( indicator, "m_SoftStrengthArea", Area( indicator, "Soft" ), "m_MediumStrengthArea", Area( indicator, "Medium" ),
                                        "m_HardStrengthArea", Area( indicator, "Hard" ), "m_Indicator", Add< Image >( Make( "Indicator", indicator, ui: true ), "sprite", Art( "indicator" ) ) );

        // The screens go in ScreenId order (Title, Main, GameOver), since UI.ShowScreen picks them
        // by index; GetComponent finds the indicator component added just above.
        return Add< UI >( ui, "m_screens", new[] { title, main, gameOver }, "m_strengthIndicator", indicator.GetComponent< ChargeStrengthIndicator >(),
                          "m_frustration", Add< Image >( Make( "Frustration", main, 0, 220, true ), "sprite", Art( "frustration_bar" ) ),
                          "m_score", Add< Text >( Make( "Score", main, 0, 200, true ) ),
                          "m_gameOverText", Add< Text >( Make( "GameOverText", gameOver, 0, 100, true ) ),
                          "m_polaroids", polaroids );
    }

    private static PlayerController BuildPlayerController()
    {
        GameObject player = Make( "PlayerController" );
        GameObject hand = Make( "Hand", player, -150, -100, sprite: "hand_idle" );
        // hand.GetComponent finds the SpriteRenderer that Make added for the hand_idle sprite;
        // with no sprite argument it would be null.
        MonsterMoveHand moveHand = Add< MonsterMoveHand >( hand, "m_MaxHeight", 300, "m_TargetAccelAccel", 20000, "m_TargetAccelDampening", 2, "m_TargetDampening", 1,
                                                           "m_spriteRenderer", hand.GetComponent< SpriteRenderer >(), "m_spriteHandUp", Art( "hand_up" ), "m_spriteHandIdle", Art( "hand_idle" ) );
        return Add< PlayerController >( player, "m_moveHand", moveHand );
    }

    /// <summary>
    /// A text effect with a shadow: one of the lines, with a sound named after it.
    /// </summary>
    private static GameObject BuildText( string name, params string[] lines )
    {
        GameObject text = Make( name );
        TextMesh mesh = Add< TextMesh >( text );
        // Each line becomes one text line whose sound is a cue named after that same text, so
        // "Pat!" plays a clip named "Pat!"; only the front mesh goes in m_textMeshes.
        Add< EffectText >( text, "m_textLines", Array.ConvertAll( lines, line => new object[] { "m_text", line, "m_sound", Cue( line ) } ), "m_textMeshes", new[] { mesh } );
        // The shadow is a child offset by (3, -3), so the Prefab call below takes it out of the
        // scene along with its parent.
        Add< OverlayText >( text, "m_ownerText", mesh, "m_otherText", Add< TextMesh >( Make( name + "Shadow", text, 3, -3 ) ) );
        return Host.Prefab( text );
    }

    private static RectTransform Area( GameObject indicator, string name )
    {
        GameObject area = Make( name, indicator, ui: true );
        Add< Animator >( area );
        return (RectTransform)area.transform;
    }

    private static AnimalType Animal( string name )
    {
        return new AnimalType { m_idle = Art( name + "_idle" ), m_pat = Art( name + "_pat" ), m_dead = Art( name + "_dead" ), m_cuePat = Cue( name + "_pat" ) };
    }

    private static GameObject Make( string name, GameObject parent = null, float x = 0, float y = 0, bool ui = false, string sprite = null )
    {
        GameObject made = ui ? new GameObject( name, typeof( RectTransform ) ) : new GameObject( name );
        // The parent is set before the position, so x and y are local to the parent; with no
        // parent they are world coordinates.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3( x, y, 0 );
        if( sprite != null )
        {
            Add< SpriteRenderer >( made, "sprite", Art( sprite ) );
        }
        return made;
    }

    /// <summary>
    /// These calls run inside a scene build, where AddComponent does not wake a behaviour, so Awake
    /// later sees the fields set here.
    /// </summary>
    private static T Add< T >( GameObject owner, params object[] namesAndValues ) where T : Component, new()
    {
        return Host.Set( owner.AddComponent< T >(), namesAndValues );
    }

    private static Sprite Art( string name )
    {
        return new Sprite { name = name };
    }

    private static AudioCue Cue( string name )
    {
        // One clip, one second long, named after the cue; the volume keeps AudioCue's default of
        // 1.
        return Host.Set( ScriptableObject.CreateInstance< AudioCue >(), "m_clips", new[] { new AudioClip { name = name, length = 1 } } );
    }
}
