using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene for the whole process.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class GameTests
{
    private static string Screen => Host.Listing();

    /// <summary>
    /// The invariant culture makes "0.05" parse with a decimal point on any machine locale. If the
    /// listing has no frustration_bar line, the group value is empty and float.Parse throws,
    /// failing the test.
    /// </summary>
    private static float Frustration => float.Parse( Regex.Match( Screen, "frustration_bar fill ([0-9.]+)" ).Groups[ 1 ].Value, CultureInfo.InvariantCulture );

    private static void Load( string scene )
    {
        Scenes.Register();
        Host.Hold();
        Host.Load( scene );
    }

    /// <summary>
    /// Starts a round in the Game scene, then pats the animal with a gentle drop.
    /// </summary>
    private static void StartAndPat()
    {
        Load( "Game" );
        Scenes.Play( 1, KeyCode.UpArrow );
        // A 0.3 s press from the raised hand is the timing that scores one pat; the 0.5 s press in
        // FastDropSmashes smashes instead.
        Scenes.Play( 0.3f, KeyCode.DownArrow );
        Scenes.Play( 0.25f );
    }

    [Fact]
    public void MenuLoadsGameOnceSpaceIsHeldLongEnough()
    {
        Load( "Menu" );
        // Half a second of Space is not enough, so the menu still shows its prompt; the threshold
        // lies between 0.5 s and the 1.1 s total reached below.
        Scenes.Play( 0.5f, KeyCode.Space );
        Assert.Contains( "Hold Space", Screen );

        Scenes.Play( 0.6f, KeyCode.Space );
        Assert.Contains( "Title: Lift the hand", Screen );
    }

    [Fact]
    public void LiftingTheHandStartsTheRound()
    {
        Load( "Game" );
        Scenes.Play( 1, KeyCode.UpArrow );

        Assert.DoesNotContain( "Title:", Screen );
        Assert.Contains( "Score: 0", Screen );
        Assert.Matches( @"Animal: \w+_idle", Screen );
        Assert.Contains( "Head: head_up", Screen );

        // Short taps lower the hand slowly past 100; the push from there crosses 50 too slowly to pat.
        for( int tap = 0; tap < 9; tap++ )
        {
            Scenes.Play( 0.03f, KeyCode.DownArrow );
            Scenes.Play( 0.5f );
        }
        // Once the hand is low enough the head pose switches from head_up to head_idle.
        Assert.Contains( "Head: head_idle", Screen );

        // This 0.5 s press starts from the lowered hand, so it must score nothing, unlike a gentle
        // drop from the top.
        Scenes.Play( 0.5f, KeyCode.DownArrow );
        Scenes.Play( 0.3f );
        Assert.Contains( "Score: 0", Screen );
    }

    [Fact]
    public void GentleDropPats()
    {
        StartAndPat();

        Assert.Contains( "Score: 1", Screen );
        Assert.Matches( @"Animal: \w+_pat", Screen );
        Assert.Contains( "TextPat: ", Screen );
        Assert.Contains( "TextPatPoints: +5 s", Screen );
        Assert.Equal( 0, Frustration );
        Assert.DoesNotContain( "Polaroid:", Screen );

        // The polaroid for the pat is not shown at once but shows up within a further 0.3 s.
        Scenes.Play( 0.3f );
        Assert.Matches( @"Polaroid: \w+_pat", Screen );
    }

    [Fact]
    public void FastDropSmashes()
    {
        Load( "Game" );
        Scenes.Play( 1, KeyCode.UpArrow );
        Scenes.Play( 0.5f, KeyCode.DownArrow );

        Assert.Contains( "Blood: 20 particles", Screen );
        Assert.Matches( @"Animal: \w+_dead", Screen );
        // The cast to Vector2 drops z, so only the camera's x and y are compared against the
        // origin.
        Assert.NotEqual( Vector2.zero, (Vector2)Camera.main.transform.position );
        Assert.True( Frustration > 0.15f );
        Assert.Contains( "Score: 0", Screen );
    }

    [Fact]
    public void LiftingAfterAPatBringsTheNextAnimal()
    {
        StartAndPat();
        Scenes.Play( 1, KeyCode.UpArrow );
        // The negative x after lifting shows the patted animal moving off to the left.
        Assert.Matches( @"Animal: \w+_pat at \(-", Screen );

        Scenes.Play( 2 );
        Assert.Matches( @"Animal: \w+_idle at \(150, -100\)", Screen );
    }

    [Fact]
    public void RunningOutOfTimeEndsTheRound()
    {
        StartAndPat();
        // Thirty-three seconds covers the pause after the pat plus the whole limit, which
        // FrustrationIsTheShareOfTimeUsed puts at 31 s.
        Scenes.Play( 33 );

        Assert.Contains( "GameOverText: ", Screen );
        Assert.Contains( "<color=#FFCC00>1</color>", Screen );
        Assert.Matches( @"GameOverPolaroid0: \w+_pat", Screen );
        // One pat gives exactly one game-over polaroid.
        Assert.DoesNotContain( "GameOverPolaroid1:", Screen );

        // Space pressed just after the round ends is ignored; after another 3 s the same key
        // returns to the menu.
        Scenes.Play( 0.1f, KeyCode.Space );
        Scenes.Play( 0.1f );
        Assert.Contains( "GameOverText: ", Screen );

        Scenes.Play( 3 );
        Scenes.Play( 0.1f, KeyCode.Space );
        Assert.Contains( "Title: Lift the hand", Screen );
    }

    [Fact]
    public void StrengthIndicatorStacksZonesAndPlacesTheMark()
    {
        Load( "Menu" );
        GameObject indicator = new GameObject( "StrengthIndicator", typeof( RectTransform ) );
        Host.Set( indicator.transform, "sizeDelta", new Vector2( 20, 100 ) );
        RectTransform medium = (RectTransform)new GameObject( "Medium", typeof( RectTransform ) ).transform;
        RectTransform hard = (RectTransform)new GameObject( "Hard", typeof( RectTransform ) ).transform;
        Image mark = new GameObject( "Mark", typeof( RectTransform ) ).AddComponent< Image >();
        ChargeStrengthIndicator strength = Host.Set( indicator.AddComponent< ChargeStrengthIndicator >(),
                                                     "m_MediumStrengthArea", medium, "m_HardStrengthArea", hard, "m_Indicator", mark );

        // The weights 2, 1 and 1 total 4, so on the 100-high bar set above the medium zone starts
        // 2/4 up (50) and the hard zone 3/4 up (75).
        strength.SetZoneDisplay( 2, 1, 1 );
        strength.SetIndicatorPosition( 1 );

        Assert.Equal( 50, medium.offsetMin.y );
        Assert.Equal( 75, hard.offsetMin.y );
        Assert.Equal( 50, mark.rectTransform.localPosition.y );
    }

    [Fact]
    public void ChargeHandHoldsWhileChargingAndSpringsBackAfterAHit()
    {
        Load( "Menu" );
        MonsterChargeHand hand = new GameObject( "ChargeHand" ).AddComponent< MonsterChargeHand >();
        Scenes.Play( 0.1f );
        hand.SetCharging( true );
        hand.SetHandPosition( 0.5f );
        Scenes.Play( 0.5f );
        Assert.Equal( 50, hand.transform.position.y );

        hand.SetCharging( false );
        hand.HitHard();
        Scenes.Play( 0.15f );
        float swing = hand.transform.position.y;
        // HitHard swings the hand below zero; three seconds later the distance from zero has
        // shrunk to less than a tenth of that swing.
        Assert.True( swing < 0 );

        Scenes.Play( 3 );
        Assert.True( Mathf.Abs( hand.transform.position.y ) < Mathf.Abs( swing ) / 10 );
    }

    [Fact]
    public void ParallaxLayersFollowTheCameraByTheirMultiplier()
    {
        Load( "Game" );
        Scenes.Play( 0.1f );
        Camera.main.transform.position = new Vector3( 100, 40, 0 );
        Scenes.Play( 0.1f );

        // With the camera at (100, 40), hills at a quarter give (25, 10) and trees at a half give
        // (50, 20).
        Assert.Contains( "Hills: hills at (25, 10)", Screen );
        Assert.Contains( "Trees: trees at (50, 20)", Screen );

        GameObject sign = new GameObject( "Sign" );
        sign.transform.position = new Vector3( 10, 20, 0 );
        Host.Set( sign.AddComponent< Parallax >(), "m_parralaxMultiplier", 1 );
        Scenes.Play( 0.1f );
        Camera.main.transform.position = new Vector3( 130, 50, 0 );
        Scenes.Play( 0.1f );
        // The camera moves by (30, 10) after the sign is added; with multiplier 1 the sign moves
        // by the same amount from (10, 20), giving (40, 30).
        Assert.Equal( new Vector2( 40, 30 ), (Vector2)sign.transform.position );
    }

    [Fact]
    public void ClockStandsStillAfterAPatThenRunsFromTheLimit()
    {
        StartAndPat();
        Scenes.Play( 1.9f );
        Assert.Equal( 0, Frustration );

        Scenes.Play( 1.6f );
        // With the 31 s limit implied below, 0.05 is 1.55 s used, so of the 3.5 s played the clock
        // stood still for about 1.95 s.
        Assert.Equal( 0.05f, Frustration );
    }

    [Fact]
    public void FrustrationIsTheShareOfTimeUsed()
    {
        Load( "Game" );
        Scenes.Play( 1, KeyCode.UpArrow );
        Host.Set( Game.Instance, "m_timeRemaining", 15.5f );
        // A frame of zero length redraws the bar without any time being used, so 15.5 s left of 31
        // s reads as exactly 0.5.
        Host.Frame( 0 );

        Assert.Equal( 0.5f, Frustration );
    }

    [Fact]
    public void EffectTextRemovesItselfAfterItsTime()
    {
        StartAndPat();
        // The pat text appears with the pat and is gone again 1.1 s later.
        Scenes.Play( 1.1f );

        Assert.DoesNotContain( "TextPat", Screen );
    }
}
