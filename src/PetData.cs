/// <summary>
/// A pet record holding only its item code.
/// </summary>
public class PetData {
	public int itemCode;
}
