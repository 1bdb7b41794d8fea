/*
 * Base for draggable hand cards, which can be dragged only in the building state. On release a
 * card snaps back to where its first drag began. If it is over a "CardCanvas"-tagged trigger and
 * the manager reports enough mana, it instead leaves the hand holder, queues its unitPrefab id and
 * cost for building, and is destroyed. In the upgradeWait state a click records its id as the card
 * chosen for upgrading. Subclasses call Begin in Start before any drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public abstract class Card : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    private float speed = 5f;
    [SerializeField]
    public Sprite selected;
    public int unitPrefab;                  //To identify what card is what in the engine
    public int manaCost;                    //Mana cost of the card
    
    public RectTransform trans;             //Transform of card in scene
    public Vector2 beginningPos;            //Position of card before it was picked up
    private BoxCollider2D col;              //Collider for when the card is in the hand holder (See Start() for more info)
    public bool inCollider;                 //Whether col is colliding with another collider or not; this is only used in this class and not others
    private Rigidbody2D rb;





    /// <summary>
    /// This method can be used in all of the card methods (which inherit from this class) to set up where the card is in the game,
    /// what its size is, its beginning position, and its collider.
    /// </summary>
    public void Begin()
    {
        trans = this.gameObject.GetComponent<RectTransform>();
        col = this.gameObject.GetComponent<BoxCollider2D>();
        // Negative infinity marks that no position is recorded yet; OnBeginDrag stores a position
        // only while this marker is present, so the first drag's start stays the return point for
        // every later drag.
        beginningPos = Vector2.negativeInfinity;
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        // Zero gravity and frozen rotation keep the Rigidbody2D from pulling or turning the card
        // on its own.
        rb.gravityScale = 0;
        rb.freezeRotation = true;


    }

    /// <summary>
    /// Obtains the starting position of the card when it is first touched.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) 
    {
        if (beginningPos.Equals(Vector2.negativeInfinity))
        {
            beginningPos = trans.position;
        }

    }
    /// <summary>
    /// Moves card to mouse position
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (GamePlayManager.Manager.gameState == GameStates.building)
        {
            trans.position = Input.mousePosition;
        }

    }
    /// <summary>
    /// On mouse release, if not in a collider, will return to original position; else,
    /// if in a builder's collider, the builder building operation will be called if the 
    /// mana is enough, which will execute the building operation.
    /// </summary>

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!inCollider)
        {
            trans.position = beginningPos;
        }
        else
        {
            // If the card is over the trigger but the state isn't building, nothing happens and
            // the card stays where it is.
            if (GamePlayManager.Manager.gameState == GameStates.building)
            {
                if (GamePlayManager.Manager.canBuild(manaCost))
                {
                    // The clone leaves the holder before Destroy, so the remaining cards are
                    // re-spaced and the holder keeps no reference to a destroyed object.
                    HandHolderController.holder.RemoveCardFromHand(this.gameObject);
                    GamePlayManager.Manager.AddToBuildQueue(unitPrefab, manaCost);
                    Destroy(this.gameObject);
                }
                else
                {
                    trans.position = beginningPos;
                }


            }


        }

    }



    /// <summary>
    /// Checks if card is in card holder
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("CardCanvas"))
        {
            inCollider = true;
        }

    }
    /// <summary>
    /// Checks if card is leaving card holder
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("CardCanvas"))
        {
            inCollider = false;
        }

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GamePlayManager.Manager.gameState == GameStates.upgradeWait)
        {
            Debug.Log("Selected: " + this.unitPrefab.ToString());
            GamePlayManager.Manager.upgradingCardSelected = unitPrefab;
        }
    }

}
