/// <summary>
/// Holds three values, each of its own type, in public mutable fields.
/// </summary>
public class Triple<A, B, C>
{
    public A First;
    public B Second;
    public C Third;

    public Triple(A first, B second, C third)
    {
        First = first;
        Second = second;
        Third = third;
    }
}
