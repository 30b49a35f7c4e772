// Stand-in for the host's Saitek.ProfileControl library: the current profile and the operations on
// its controls, and the two programming controls that the plug-in's pages place. Called members only.
namespace Saitek.ProfileControl
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Controls;
  using System.Xml.Linq;
  using SaiNode.Schema.SD;
  using Saitek.CustomArgs;
  using Saitek.ProfileEvents;
  using RoleTypes = SaiNode.Schema.SD.PersistRole.EnumRoleType;

  public class ProfileParts
  {
    public static ProfileParts Instance { get; } = new ProfileParts();

    public PersistRole.EnumShiftState ShiftState { get; }

    internal PersistScript Profile { get; set; }
  }

  public static class ProfileOperations
  {
    public static ControlProgrammable FindControl(uint hid)
    {
      return Controls(ProfileParts.Instance.ShiftState).FirstOrDefault(control => control.Hid == hid);
    }

    public static ControlProgrammable GetControlAssignedToMouseAxis(PersistRole.EnumShiftState shiftState, RoleTypes role)
    {
      return Controls(shiftState).FirstOrDefault(control => control.RoleType == role);
    }

    /// <summary>
    /// A mouse role keeps or gives the control the mouse node of that role and drops any other;
    /// ROLE_BUTTON drops it. The control's listeners hear of the control, then of its mouse node.
    /// </summary>
    public static void SetControlRole(ControlProgrammable control, RoleTypes role)
    {
      control.RoleType = role;
      string tag = role == RoleTypes.ROLE_MOUSE_POV ? Mouse.StaticTag : role == RoleTypes.ROLE_MOUSE_X ? MouseX.StaticTag : role == RoleTypes.ROLE_MOUSE_Y ? MouseY.StaticTag : null;
      Node mouse = tag == null ? null : control.FindChild(tag);
      for (int i = control.NChildren - 1; i >= 0; --i)
      {
        if (control.GetChild(i) != mouse)
        {
          control.Remove(control.GetChild(i));
        }
      }

      if (tag != null && mouse == null)
      {
        XElement xml = new XElement(tag);
        foreach (string axis in tag == Mouse.StaticTag ? new[] { "X", "Y" } : new[] { string.Empty })
        {
          xml.SetAttributeValue(axis + "Min", 1);
          xml.SetAttributeValue(axis + "Max", 10);
          xml.SetAttributeValue(axis + "Sensitivity", 5);
        }

        mouse = Node.Load(xml);
        control.Add(mouse);
      }

      EventsInstance.Events.ControlDataChange.Broadcast(new ControlDataChangeArgs(control));
      if (mouse != null)
      {
        EventsInstance.Events.ControlDataChange.Broadcast(new ControlDataChangeArgs(mouse));
      }
    }

    private static IEnumerable<ControlProgrammable> Controls(PersistRole.EnumShiftState shiftState)
    {
      PersistScript profile = ProfileParts.Instance.Profile;
      return profile == null ? Enumerable.Empty<ControlProgrammable>() : profile.Descendants().OfType<ControlProgrammable>().Where(control => control.ShiftState == shiftState);
    }
  }

  /// <summary>
  /// Where the host edits one control's command; this stand-in shows the section's name.
  /// </summary>
  public class CommandSection : UserControl
  {
    public void Initialize()
    {
      this.Content = new TextBlock { Text = this.Name };
    }

    public void Uninitialize()
    {
      this.Content = null;
    }
  }

  public class PagePipSelectedEventArgs : EventArgs
  {
  }

  /// <summary>
  /// Two arrows and one pip a page; the user's move to another page raises SelectedChanged.
  /// </summary>
  public class PagePipsWithArrows : UserControl
  {
    private readonly StackPanel m_panel = new StackPanel { Orientation = Orientation.Horizontal };
    private RadioButton[] m_pips = new RadioButton[0];

    public PagePipsWithArrows()
    {
      this.Content = this.m_panel;
    }

    public event EventHandler<PagePipSelectedEventArgs> SelectedChanged;

    /// <summary>
    /// The selected page, 1-based.
    /// </summary>
    public int Selected { get; private set; } = 1;

    public int Pages
    {
      set
      {
        this.m_panel.Children.Clear();
        this.m_pips = Enumerable.Range(1, value).Select(page => new RadioButton { IsChecked = page == this.Selected }).ToArray();
        this.m_panel.Children.Add(this.Arrow("<", -1));
        foreach (RadioButton pip in this.m_pips)
        {
          int page = this.m_panel.Children.Count;
          pip.Checked += (sender, e) => this.Select(page);
          this.m_panel.Children.Add(pip);
        }

        this.m_panel.Children.Add(this.Arrow(">", 1));
      }
    }

    private Button Arrow(string text, int step)
    {
      Button arrow = new Button { Content = text };
      arrow.Click += (sender, e) => this.Select(this.Selected + step);
      return arrow;
    }

    private void Select(int page)
    {
      if (page < 1 || page > this.m_pips.Length || page == this.Selected)
      {
        return;
      }

      this.Selected = page;
      this.m_pips[page - 1].IsChecked = true;
      this.SelectedChanged?.Invoke(this, new PagePipSelectedEventArgs());
    }
  }
}
