/// <summary>
/// Contract with two parameterless methods: primeObjective and setDefaultState.
/// </summary>
public interface iGameObjective
{
    void primeObjective();
    void setDefaultState();
}
