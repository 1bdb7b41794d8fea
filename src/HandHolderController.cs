/*
 * Owns the on-screen hand. SetHand stores a list of card prefabs, and DisplayHand destroys any
 * earlier clones and instantiates one child per prefab, spaced cardSpread units apart around the
 * holder's position. Cards reach the single instance through the static holder property. A played
 * card calls RemoveCardFromHand, which drops that clone from instantiatedCards and re-spaces the
 * rest with UpdateHandDisplay without touching the prefab list. Start must have run before
 * SetHand, since Start creates both lists and caches the RectTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class HandHolderController : MonoBehaviour   //holds the children cards and displays them
{
    //set of card prefabs representing the decks hand
    private List<GameObject> hand;
    /// <summary>
    /// Clones currently shown, added in the order of the prefabs in hand; the layout methods
    /// re-space this list and RemoveCardFromHand edits it.
    /// </summary>
    private List<GameObject> instantiatedCards;
    private RectTransform trans;
    private const int cardSpread = 250;
    /// <summary>
    /// This singleton pattern is used in order for the card prefabs to remove themselves from
    /// the card holder, so it is called upon in the script "Card" (in method OnEndDrag()).
    /// </summary>
    public static HandHolderController holder { get; private set; }
    /// <summary>
    /// A second holder destroys only this component, not its GameObject, and the first instance
    /// stays as holder.
    /// </summary>
    public void Awake()
    {
        // if the singleton instance is already set, destroy the reference and return
        if (holder != null && holder != this)
        {
            Destroy(this);
            return;
        }

        // Set the instance to the singleton
        holder = this;
    }

     void Start()
    {   //create an empty list in this object
        hand = new List<GameObject>();
        this.instantiatedCards = new List<GameObject>();
        trans = this.gameObject.GetComponent<RectTransform>();

    }

    /// <summary>
    /// This displays the hand in the hand-holder; an order preserved formation display is used
    /// By spacing out cards around its center, in either an even or odd amount of cards.
    /// </summary>
    public void DisplayHand()
    {
        // Old clones are destroyed and the list cleared first, so calling DisplayHand again never
        // leaves duplicates on screen.
        clearDisplay();
        //for odd amount of cards in a deck
        if((hand.Count % 2) != 0) 
        {
            //instantiate children left of hand-holder center
            for(int i = 0; i < hand.Count / 2; i++)  
            {
                // Odd count example: with 3 cards and centre x 0, card 0 goes to -250, card 1 sits
                // at 0 and card 2 at +250.
                Vector2 pos = new Vector2(trans.position.x - ((hand.Count/2 - i)*cardSpread), trans.position.y);
                instantiatedCards.Add(Instantiate(hand[i], pos, Quaternion.identity, this.gameObject.transform)) ;   //put it as child of empty
            }

            //instantiate middle child
            instantiatedCards.Add(Instantiate(hand[hand.Count/2], trans.position, Quaternion.identity, this.gameObject.transform));

            //right
            for (int i = (hand.Count/2) + 1; i < hand.Count; i++)
            {
                Vector2 pos = new Vector2(trans.position.x + ((i - hand.Count/2)*cardSpread), trans.position.y);
                instantiatedCards.Add(Instantiate(hand[i], pos, Quaternion.identity, this.gameObject.transform)) ;   //put it as child of empty
            }

        }

        
        //for an even amount of cards in a deck
        else   
        {
            //left 
            for (int i = 0; i < hand.Count / 2; i++)
            {
                // An even count places cards half a spread off centre: with 2 cards at centre 0,
                // card 0 goes to -(1·250 - 125) = -125 and card 1 to +125. An empty hand falls
                // into this branch and creates nothing.
                Vector2 pos = new Vector2(trans.position.x - ((hand.Count/2 - i)*cardSpread - cardSpread/2), trans.position.y);
                instantiatedCards.Add(Instantiate(hand[i], pos, Quaternion.identity, this.gameObject.transform)) ;   //put it as child of empty

            }

            //right of center
            for (int i = hand.Count / 2; i < hand.Count; i++)
            {
                Vector2 pos = new Vector2(trans.position.x + ((i - hand.Count/2)*cardSpread + cardSpread/2), trans.position.y);
                instantiatedCards.Add(Instantiate(hand[i], pos, Quaternion.identity, this.gameObject.transform)) ;   //put it as child of empty

            }
        }

    }

    /// <summary>
    /// Updates the hand-holder display
    /// </summary>
    public void UpdateHandDisplay() 
    {
        //for odd amount of cards in a deck
        if((instantiatedCards.Count % 2) != 0) 
        {
            //left of center
            for(int i = 0; i < instantiatedCards.Count / 2; i++)  
            {
                Vector2 pos = new Vector2(trans.position.x - ((instantiatedCards.Count/2 - i)*cardSpread), trans.position.y);
                instantiatedCards[i].GetComponent<RectTransform>().position = pos;

            }

            //center
            instantiatedCards[instantiatedCards.Count/2].GetComponent<RectTransform>().position = trans.position;

            //right of center
            for (int i = (instantiatedCards.Count/2) + 1; i < instantiatedCards.Count; i++)
            {
                Vector2 pos = new Vector2(trans.position.x + ((i - instantiatedCards.Count/2)*cardSpread), trans.position.y);
                instantiatedCards[i].GetComponent<RectTransform>().position = pos;

            }

        }

        
        //for an even amount of cards in a deck
        else   
        {
            //left 
            for (int i = 0; i < instantiatedCards.Count / 2; i++)
            {
                // Two cards at centre 0 are moved to 0 - 250 + 125 = -125 and 0 + 250 - 125 =
                // +125.
                Vector2 pos = new Vector2(trans.position.x - (instantiatedCards.Count/2 - i)*cardSpread + cardSpread/2, trans.position.y);
                instantiatedCards[i].GetComponent<RectTransform>().position = pos;

            }

            //right of center
            for (int i = instantiatedCards.Count / 2; i < instantiatedCards.Count; i++)
            {
                Vector2 pos = new Vector2(trans.position.x + (i - instantiatedCards.Count/2)*cardSpread + cardSpread/2, trans.position.y);
                instantiatedCards[i].GetComponent<RectTransform>().position = pos;

            }
        }
    }

    private void clearDisplay()
    {
        foreach(GameObject o in instantiatedCards)
        {
            Destroy(o);
        }
        instantiatedCards.Clear();
    }

    public void RemoveCardFromHand(GameObject toBeRemoved)
    {
        // Only the clone list changes; the prefab in hand stays, so a later DisplayHand would show
        // that card again.
        instantiatedCards.Remove(toBeRemoved);
        this.UpdateHandDisplay();
    }

    public void SetHand(List<GameObject> h)
    {
        hand = h;
        this.DisplayHand();
        
    }

   

}
