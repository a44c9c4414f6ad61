/// <summary>
/// Lookup of Dialog records by an int index; nothing else is declared.
/// </summary>
public interface IDialogFetcher
{
    Dialog GetDialogByCopy(int idx);
}
