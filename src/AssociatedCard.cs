/// <summary>
/// Holds a card and its clone side by side as two public fields.
/// </summary>
public class AssociatedCard{	
	public Card origin;
	public Card clone;	
}
