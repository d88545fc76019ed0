/*
 * Pairs a Card and a ViewController with a public CardView reference.
 */
using UnityEngine;

public class CardController
{
    private Card card { get; set; }
    private ViewController viewController { get; set; }
    public CardView cardView;
    public CardController()
    {

    }
}
