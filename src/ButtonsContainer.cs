/// <summary>
/// The field type that carries a ButtonsAttribute; it holds no data.
/// </summary>
[System.Serializable]
public class ButtonsContainer
{
}
