/*
 * Maps ten body colour names to material assets under Ski/Materials/Body and stores one chosen
 * name per racer slot through NoMathEncryption, keyed by "RacerBodyMat" plus the slot number. Slot
 * 0 is read for the player and slots 1 to 9 for opponents, and SetRandomRacerMats fills the
 * opponent slots so that later lookups by slot load the matching material.
 */
using UnityEngine;
using Gamelogic.Extensions;

public class SkiMaterials
{
    private const string kBodyMatKey = "RacerBodyMat";
    /// <summary>
    /// kSkiNames and kResultsCardColors hold ten entries each, in the same order as these names, so
    /// one index selects the name, the label and the card colour together.
    /// </summary>
    public static readonly string[] kBodyMatNames = { "Blue", "Green", "Silver", "Black", "Orange", "Pink", "Purple", "Red", "White", "Yellow" };
    public static readonly string[] kSkiNames = { "Blue Racer", "Green Racer", "Silver Racer", "Black Racer", "Orange Racer", "Pink Racer", "Purple Racer", "Red Racer", "White Racer", "Yellow Racer" };

    public static readonly Color[] kResultsCardColors = {
                                                            NoUtil.GetColor( 0,118,255,225),
                                                            NoUtil.GetColor(15,160,  0,225),
                                                            NoUtil.GetColor(175,175,175,225),
                                                            NoUtil.GetColor( 30,30,30,225),
                                                            NoUtil.GetColor(255,110,0,225),
                                                            NoUtil.GetColor(255,150,215,225),
                                                            NoUtil.GetColor(180,70, 255,225),
                                                            NoUtil.GetColor(255,0,  0,225),
                                                            NoUtil.GetColor(240,245,255,225),
                                                            NoUtil.GetColor(255,215,100,255),
                                                        };
    public static Material GetBodyMat( int inBodyMatNamesIndex )
    {
        // Out-of-range indices are clamped, so -3 loads Blue and 42 loads Yellow.
        return Resources.Load( "Ski/Materials/Body/" + kBodyMatNames[ Mathf.Clamp( inBodyMatNamesIndex, 0, kBodyMatNames.Length - 1 ) ] ) as Material; 
    }
    public static Material GetRacerBodyMat( int inRacerIndex )
    {
        // The stored name is used as it is, with kBodyMatNames[0] passed as the default argument,
        // and unlike GetBodyMat it is not checked against the list.
        string racerMatName = NoMathEncryption.GetString( kBodyMatKey + inRacerIndex, kBodyMatNames[ 0 ] );
        return Resources.Load( "Ski/Materials/Body/" + racerMatName ) as Material; 
    }
    public static int GetRacerBodyMatIndex( int inRacerIndex )
    {
        string racerMatName = NoMathEncryption.GetString( kBodyMatKey + inRacerIndex, kBodyMatNames[ 0 ] );

        for ( int i = 0; i < kBodyMatNames.Length; i++ )
        {
            if ( kBodyMatNames[ i ] == racerMatName )
            {
                return i;
            }
        }
        // A stored name that is not in kBodyMatNames maps to index 0.
        return 0;
    }
    public static void SetRacerBodyMat( int inRacerIndex, string inBodyMatName )
    {
        for ( int i = 0; i < kBodyMatNames.Length; i++ )
        {
            if ( inBodyMatName == kBodyMatNames[ i ] )
            {
                NoMathEncryption.SetString( kBodyMatKey + inRacerIndex, inBodyMatName );
                return;
            }
        }

        // Any name outside the list is stored as Blue instead.
        NoMathEncryption.SetString( kBodyMatKey + inRacerIndex, kBodyMatNames[ 0 ] );
    }


    public static void SetRandomRacerMats()
    {
        NoMathDeck deck = new NoMathDeck( kBodyMatNames.Length, 1.0f );
        // The player's colour is taken out first, which leaves nine cards for the nine draws
        // below, one for each opponent slot from 1 to 9.
        deck.RemoveCard( GetRacerBodyMatIndex( 0 ) );

        for ( int i = 1; i < 10; i++ )
        {
            SetRacerBodyMat( i, kBodyMatNames[ deck.GetCard( true ) ] );
        }
    }
}
