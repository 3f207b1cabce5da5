using UnityEngine;

/// <summary>
/// A photo of the animal as it is when the polaroid lands, kept by Game for the game-over screen.
/// </summary>
public class Polaroid : MonoBehaviour
{
    private void Start()
    {
        Sprite photo = FindObjectOfType< Animal >().GetComponent< SpriteRenderer >().sprite;
        GetComponent< SpriteRenderer >().sprite = photo;
        Game.Instance.AddPolaroidSprite( photo );
    }
}
