// Passes the molotov count to the inherited SetTextLeft display.
public class MolotovCounter : BaseCounter
{
    public void SetMolotovLeft(int left)
    {
        SetTextLeft(left);
    }
}
