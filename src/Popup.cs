/*
 * Lays out a nine-piece popup frame around a stretchable centre, plays an opening sound, and
 * slides the popup away when it closes. Awake stores the pixel width of the centre texture in
 * textureWidth. It then calls adjustPopup, which stretches the centre and edges by width and
 * height and sets the four fixed-size corners just outside them. Both close overloads tween the
 * object to the right, notify the Game component on the main camera, and destroy the object after
 * the tween.
 */
using UnityEngine;

/// <summary>
/// Because of this attribute, Awake and its layout pass also run in the editor.
/// </summary>
[ExecuteInEditMode ()]
public class Popup : MonoBehaviour {
    public SpriteRenderer topLeft;
    public SpriteRenderer middleLeft;
    public SpriteRenderer bottomLeft;
    public SpriteRenderer topCenter;
    public SpriteRenderer middleCenter;
    public SpriteRenderer bottomCenter;
    public SpriteRenderer topRight;
    public SpriteRenderer middleRight;
    public SpriteRenderer bottomRight;
    public float width = 1;
    public float height = 1;

    /// <summary>
    /// Pixel width of the centre texture, used as the tile size for both the horizontal and the
    /// vertical offsets below.
    /// </summary>
    private float textureWidth;

    private void Awake()
    {
        Game game = Camera.main.GetComponent<Game>();
        // Layout runs only when a centre piece is assigned, since its texture supplies the tile
        // size.
        if (middleCenter != null) {
            textureWidth = middleCenter.sprite.texture.width;
            this.adjustPopup();
        }

        if (game != null) {
            // Popups that carry any of these three components play the text sound, and every other
            // popup plays the object sound.
            if (GetComponent<PopupBubble>() || GetComponent<PopupKorek>() || GetComponent<PopupNpcSpecials>(  ) ) {
                game.playSound(SoundManager.SOUND_ID.POPUP_TEXTS);
            } else {
                game.playSound(SoundManager.SOUND_ID.POPUP_OBJECTS);
            }
        }
    }

    public void adjustPopup()
    {
        // One tile is textureWidth * 0.01 units, and an edge sits half the scaled centre plus half
        // a tile from the origin. For example, textureWidth 32 and height 2 give 0.32 + 0.16 =
        // 0.48.
        this.topCenter.transform.localPosition = new Vector3(0, textureWidth * 0.01f * this.height / 2 + textureWidth * 0.01f / 2, 0);
        this.topCenter.transform.localScale = new Vector3(this.width, 1, 1);

        this.middleCenter.transform.localPosition = new Vector3(0, 0, 0);
        this.middleCenter.transform.localScale = new Vector3(this.width, this.height, 1);

        this.bottomCenter.transform.localPosition = new Vector3(0, -textureWidth * 0.01f * this.height / 2 + -textureWidth * 0.01f / 2, 0);
        this.bottomCenter.transform.localScale = new Vector3(this.width, 1, 1);

        // Corners keep their own scale and are only moved, to the diagonal just outside the
        // stretched edges.
        this.topLeft.transform.localPosition = new Vector3(-textureWidth * 0.01f * this.width / 2 - textureWidth * 0.01f / 2, textureWidth * 0.01f * this.height / 2 + textureWidth * 0.01f / 2, 0);
        
        this.middleLeft.transform.localPosition = new Vector3(-textureWidth * 0.01f * this.width / 2 - textureWidth * 0.01f / 2, 0, 0);
        this.middleLeft.transform.localScale = new Vector3(1, this.height, 1);

        this.bottomLeft.transform.localPosition = new Vector3(-textureWidth * 0.01f * this.width / 2 - textureWidth * 0.01f / 2, -textureWidth * 0.01f * this.height / 2 - textureWidth * 0.01f / 2, 0);
        
        this.topRight.transform.localPosition = new Vector3(textureWidth * 0.01f * this.width / 2 + textureWidth * 0.01f / 2, textureWidth * 0.01f * this.height / 2 + textureWidth * 0.01f / 2, 0);
        
        this.middleRight.transform.localPosition = new Vector3(textureWidth * 0.01f * this.width / 2 + textureWidth * 0.01f / 2, 0, 0);
        this.middleRight.transform.localScale = new Vector3(1, this.height, 1);

        this.bottomRight.transform.localPosition = new Vector3(textureWidth * 0.01f * this.width / 2 + textureWidth * 0.01f / 2, -textureWidth * 0.01f * this.height / 2 - textureWidth * 0.01f / 2, 0);
    }

    public virtual void close()
    {
        // Destruction waits the same 0.5 seconds as the slide so the move can finish, but
        // closePopup runs at once.
        iTween.MoveAdd(gameObject, iTween.Hash("x", 10f, "time", 0.5f));
        Camera.main.GetComponent<Game>().closePopup();
        Destroy(gameObject, 0.5f);
    }

    public virtual void close(float pDelay)
    {
        // pDelay holds back only the motion and the destruction; Game.closePopup is still called
        // immediately.
        iTween.MoveAdd(gameObject, iTween.Hash("x", 10f, "time", 0.5f, "delay", pDelay));
        Camera.main.GetComponent<Game>().closePopup();
        Destroy(gameObject, pDelay + 0.5f);
    }
}
