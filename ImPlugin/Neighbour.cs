/*
 * Pairs a list of primitive indices with a list of block indices, each created empty with capacity
 * three.
 */
using System.Collections.Generic;

internal class Neighbour
{
    public List<ushort> primitiveIndex;

    public List<ushort> blockIndex;

    public Neighbour()
    {
        primitiveIndex = new List<ushort>(3);
        blockIndex = new List<ushort>(3);
    }
}
