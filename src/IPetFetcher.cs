/// <summary>
/// Pets by id; MessageBridge puts each result straight into PetInventory.
/// </summary>
public interface IPetFetcher
{
    Pet GetPetByCopy(int id);
}
