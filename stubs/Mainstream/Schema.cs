// Stand-in for the host's SaiNode.Schema.SD library: the seed and profile node tree, read from and
// written as plain XML (one element a node, its values as attributes). Called members only.
namespace SaiNode.Schema.SD
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Xml.Linq;
  using Saitek.CustomArgs;
  using Saitek.ProfileEvents;

  public class Node
  {
    private static readonly Dictionary<string, Func<XElement, Node>> Kinds = new Dictionary<string, Func<XElement, Node>>
    {
      { NodeControl.StaticTag, xml => new NodeControl(xml) },
      { ControlList.StaticTag, xml => new ControlList(xml) },
      { ControlAxis.StaticTag, xml => new ControlAxis(xml) },
      { ControlProgrammable.StaticTag, xml => new ControlProgrammable(xml) },
      { Mouse.StaticTag, xml => new Mouse(xml) },
      { MouseX.StaticTag, xml => new MouseX(xml) },
      { MouseY.StaticTag, xml => new MouseY(xml) },
      { PersistScript.StaticTag, xml => new PersistScript(xml) },
    };

    private readonly List<Node> m_children = new List<Node>();

    internal Node(XElement xml)
    {
      this.Xml = xml;
    }

    public Node Parent { get; private set; }

    public bool HasChildren => this.m_children.Count > 0;

    public int NChildren => this.m_children.Count;

    internal XElement Xml { get; }

    public Node GetChild(int i)
    {
      return this.m_children[i];
    }

    public Node FindChild(string tag)
    {
      return this.m_children.FirstOrDefault(child => child.Xml.Name.LocalName == tag);
    }

    public Node FindChildRecursive(string tag)
    {
      return this.Descendants().FirstOrDefault(node => node.Xml.Name.LocalName == tag);
    }

    internal IEnumerable<Node> Descendants()
    {
      return this.m_children.SelectMany(child => new[] { child }.Concat(child.Descendants()));
    }

    /// <summary>
    /// Builds the node tree of an element; a tag with no class of its own becomes a plain Node.
    /// </summary>
    internal static Node Load(XElement xml)
    {
      Node node = Kinds.TryGetValue(xml.Name.LocalName, out Func<XElement, Node> kind) ? kind(xml) : new Node(xml);
      foreach (XElement child in xml.Elements())
      {
        node.Add(Load(child));
      }

      return node;
    }

    internal void Add(Node child)
    {
      child.Parent = this;
      this.m_children.Add(child);
      if (child.Xml.Parent == null)
      {
        this.Xml.Add(child.Xml);
      }
    }

    internal void Remove(Node child)
    {
      child.Parent = null;
      this.m_children.Remove(child);
      child.Xml.Remove();
    }

    protected string Get(string name)
    {
      return (string)this.Xml.Attribute(name);
    }

    protected double GetNumber(string name)
    {
      return double.Parse(this.Get(name), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes a value and tells the profile's listeners which node changed.
    /// </summary>
    protected void SetNumber(string name, double value)
    {
      this.Xml.SetAttributeValue(name, value);
      EventsInstance.Events.ControlDataChange.Broadcast(new ControlDataChangeArgs(this));
    }
  }

  public class NodeControl : Node
  {
    public const string StaticTag = "Control";

    internal NodeControl(XElement xml)
      : base(xml)
    {
    }

    /// <summary>
    /// The HID usage, page &lt;&lt; 16 | usage, written in hex.
    /// </summary>
    public uint Hid => Convert.ToUInt32(this.Get("Hid"), 16);
  }

  public class ControlList : Node, IEnumerable<NodeControl>
  {
    public const string StaticTag = "ControlList";

    internal ControlList(XElement xml)
      : base(xml)
    {
    }

    public IEnumerator<NodeControl> GetEnumerator()
    {
      return Enumerable.Range(0, this.NChildren).Select(this.GetChild).OfType<NodeControl>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }

  public class ControlAxis : NodeControl
  {
    public new const string StaticTag = "ControlAxis";

    internal ControlAxis(XElement xml)
      : base(xml)
    {
    }

    public string Name => this.Get("Name");
  }

  public class ControlProgrammable : NodeControl
  {
    public new const string StaticTag = "ControlProgrammable";

    internal ControlProgrammable(XElement xml)
      : base(xml)
    {
    }

    public PersistRole.EnumRoleType RoleType
    {
      get { return (PersistRole.EnumRoleType)Enum.Parse(typeof(PersistRole.EnumRoleType), this.Get("Role")); }
      internal set { this.Xml.SetAttributeValue("Role", value); }
    }

    internal PersistRole.EnumShiftState ShiftState => (PersistRole.EnumShiftState)Enum.Parse(typeof(PersistRole.EnumShiftState), this.Get("Shift") ?? "UNSHIFTED");
  }

  /// <summary>
  /// The mouse node of a control that moves the mouse on both axes (the D-pad).
  /// </summary>
  public class Mouse : Node
  {
    public const string StaticTag = "Mouse";

    internal Mouse(XElement xml)
      : base(xml)
    {
    }

    public double XMin => this.GetNumber("XMin");

    public double XMax => this.GetNumber("XMax");

    public double XSensitivity => this.GetNumber("XSensitivity");

    public double YMin => this.GetNumber("YMin");

    public double YMax => this.GetNumber("YMax");

    public double YSensitivity => this.GetNumber("YSensitivity");

    public void SetXSensivity(double value)
    {
      this.SetNumber("XSensitivity", value);
    }

    public void SetYSensivity(double value)
    {
      this.SetNumber("YSensitivity", value);
    }
  }

  /// <summary>
  /// The mouse node of a control that moves the mouse on one axis.
  /// </summary>
  public abstract class MouseAxis : Node
  {
    internal MouseAxis(XElement xml)
      : base(xml)
    {
    }

    public double Min => this.GetNumber("Min");

    public double Max => this.GetNumber("Max");

    public double Sensitivity => this.GetNumber("Sensitivity");

    public void SetSensivity(double value)
    {
      this.SetNumber("Sensitivity", value);
    }
  }

  public class MouseX : MouseAxis
  {
    public const string StaticTag = "MouseX";

    internal MouseX(XElement xml)
      : base(xml)
    {
    }
  }

  public class MouseY : MouseAxis
  {
    public const string StaticTag = "MouseY";

    internal MouseY(XElement xml)
      : base(xml)
    {
    }
  }

  public static class PersistRole
  {
    public enum EnumRoleType
    {
      ROLE_BUTTON,
      ROLE_MOUSE_X,
      ROLE_MOUSE_Y,
      ROLE_MOUSE_POV,
    }

    public enum EnumShiftState
    {
      UNSHIFTED,
      SHIFTED,
    }
  }

  /// <summary>
  /// A profile: its ControlProgrammable nodes, one for each control and shift state.
  /// </summary>
  public class PersistScript : Node
  {
    public const string StaticTag = "PersistScript";

    internal PersistScript(XElement xml)
      : base(xml)
    {
    }
  }
}
