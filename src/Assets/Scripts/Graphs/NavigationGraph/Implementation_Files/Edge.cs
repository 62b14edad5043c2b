/// <summary>
/// Holds a link between two nodes of any type, with a float cost.
/// </summary>
public class Edge
{
    public object nodeA;
    public object nodeB;

    public float cost;

    public Edge(object nodeA, object nodeB, float cost)
    {
        this.nodeA = nodeA;
        this.nodeB = nodeB;

        this.cost = cost;
    }
}
