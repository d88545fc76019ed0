/// <summary>
/// The model behind a view: a Card or a SpotCard.
/// </summary>
public interface ICommunication
{
    object GetModel();
}
