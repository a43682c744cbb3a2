/*
 * A stone element: setId loads its id, localized name, description and sprite, and useOnBoard
 * animates it onto a board point and plays effects.
 */
using UnityEngine;

public class Stone : Element
{
        public Stone()
        {
                
        }
		
        public void setId(short pItemId)
        {
                mItemId    = pItemId;
                // Ids start at 10, so id 10 reads index 0 of both string arrays and of stones.
                mName      = LanguageManager.Instance.getStringArray("stone_name[]", mItemId - 10);
                mDescription = LanguageManager.Instance.getStringArray("stone_description[]", mItemId - 10);
                GetComponent<SpriteRenderer>().sprite = Camera.main.GetComponent<TileSpriteManager>().stones[pItemId - 10];

        }
		
        public void useOnBoard(Vector3 pDestination)
        {
                iTween.Stop(gameObject);
                iTween.MoveTo(gameObject, iTween.Hash("x", pDestination.x, "y", pDestination.y, "time", 0.2f));
                iTween.RotateAdd(gameObject, iTween.Hash("y", 360f, "time", 0.5f));
                // The shrink starts only after the 0.5 s delay, so the stone reaches zero scale
                // about 0.8 s after the call.
                iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "delay", 0.5f));
					
                game = Camera.main.GetComponent<Game>();
                game.board.displayUseObjectAnim(pDestination);
                game.playSound(SoundManager.SOUND_ID.USE_STONE);
        }
}
