/*
 * Draws the added items in random order, each copy once per round, then starts a new round.
 */
using System.Collections.Generic;

// Draws items at random without putting them back; once empty, the bag is refilled
public class ShuffleBagCollection<T>
{
    private System.Random random;
    private List<T> items = new List<T>();
    private int countLeft;

    public ShuffleBagCollection(System.Random random)
    {
        this.random = random;
    }

    public void Add(T item)
    {
        Add(item, 1);
    }

    public void Add(T item, int count)
    {
        for (int i = 0; i < count; i++)
        {
            items.Add(item);
        }
        // Adding restarts the round.
        countLeft = items.Count;
    }

    public T Next()
    {
        if (countLeft < 1)
        {
            countLeft = items.Count;
        }
        int index = random.Next(countLeft);
        countLeft--;
        T item = items[index];
        // Swapping the drawn item past countLeft keeps it out of later draws; for example, drawing
        // index 0 from [a,b,c] gives [c,b,a] with c and b left.
        items[index] = items[countLeft];
        items[countLeft] = item;
        return item;
    }
}
