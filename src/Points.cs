/// <summary>
/// Points scored in the running level; Level9 shows the count and resets it when it is left.
/// </summary>
public static class Points
{
    public static int counter;
}
