using IXVELIX.Coroutines;
using System.Collections.Generic;
using UnityEngine;

public class PathLinesComponent : IComponent {
    public PathLine startLine, endLine;
    public List<PathLine> pathLines = new List<PathLine>();
    /// <summary>
    /// Contains value of position in PathLine.vectorlines
    /// </summary>
    public List<int> vectorLinesAddedToPathLine = new List<int>();
}
