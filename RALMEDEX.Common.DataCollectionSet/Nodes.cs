  /*
   * Keeps nodes in an observable transaction collection and finds one by name, searching two
   * levels deep.
   */
  namespace RALMEDEX.Common.DataCollectionSet
  {
    public class Nodes : Collections.ObservableTransactionCollection<Node>
    {
      public Nodes()
        : base()
      {
      }

      /// <summary>
      /// Returns the first match, checking each top-level node before its own children;
      /// grandchildren are never checked, and null means no match.
      /// </summary>
      public Node FindByName(string Name)
      {
        Node NodeFound = null;
        for (int i = 0; i < Count; i++)
        {
          Node CurrentNode = this[i];

          if (CurrentNode.Name == Name)
          {
            NodeFound = CurrentNode;
            break;
          }

          ParentNode ParentNode = CurrentNode as ParentNode;
          if (ParentNode != null)
          {
            for (int c = 0; c < ParentNode.ChildNodes.Count; c++)
            {
              Node ChildNode = ParentNode.ChildNodes[c];
              if (ChildNode.Name == Name)
              {
                NodeFound = ChildNode;
                break;
              }
            }
            // The inner break leaves only the child loop, so this check ends the outer search.
            if (NodeFound != null)
            {
              break;
            }
          }
        }
        return NodeFound;
      }
    }
  }
