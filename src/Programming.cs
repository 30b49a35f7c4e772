/*
 * Runs the device-specific programming section: three pages of command sections, page pips that
 * switch pages through storyboards, and Apply and Reset buttons. Controller sets
 * ProgrammingParent, BrandingParent, ShowingDevice and Device from outside. Initialize gathers the
 * 28 command sections from the pages, hands them to the branding object and then initializes each
 * one. Apply and Reset are passed to the parent programming page, and Apply is enabled only while
 * a device is set. Connect binds loaded markup elements to fields by id and attaches the button
 * and pip handlers.
 */
namespace CTRLR
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;
  using Saitek.ProfileControl;
  using Pr0fileEditorForms;
  using System.Windows.Media.Animation;
  using System.Windows.Shapes;
  using Saitek.Branding.Mainstream;
  using Saitek.Devices;

  public class Programming
    : UserControl,
      IComponentConnector
  {
    /// <summary>
    /// Null until Initialize runs, so Uninitialize must not be called before Initialize.
    /// </summary>
    private CommandSection[] m_sectionList;
    private Saitek.Branding.Mainstream.Programming m_programmingParent;
    private TorontoDevice m_device;
    internal BeginStoryboard ShowPage2_BeginStoryboard;
    internal BeginStoryboard ShowPage3_BeginStoryboard;
    internal BeginStoryboard ShowPage1_BeginStoryboard;
    internal Grid LayoutRoot;
    internal Rectangle StoryboardHolder;
    internal Grid w_programmingGid;
    internal ProgrammingPage1 w_page1;
    internal ProgrammingPage2 w_page2;
    internal ProgrammingPage3 w_page3;
    internal PagePipsWithArrows w_pagePips;
    internal Button w_apply;
    internal Button w_reset;
    private bool _contentLoaded;

    internal enum DeviceType
    {
      CTRLR,
      MicroCTRLR,
    }

    public Programming()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Write-only; setting it also refreshes whether Apply is enabled.
    /// </summary>
    public TorontoDevice Device
    {
      set
      {
        this.m_device = value;
        this.UpdateApplyStatus();
      }
    }

    public Saitek.Branding.Mainstream.Programming ProgrammingParent
    {
      set
      {
        this.m_programmingParent = value;
      }
    }

    public Mainstream BrandingParent { get; set; }

    /// <summary>
    /// The value goes to all three pages, so each shows the picture for the same model.
    /// </summary>
    internal DeviceType ShowingDevice
    {
      set
      {
        this.w_page1.ShowingDevice = value;
        this.w_page2.ShowingDevice = value;
        this.w_page3.ShowingDevice = value;
      }
    }

    public void Initialize()
    {
      // 28 sections in all: 10 from page 1, 10 from page 2 and 8 from page 3. The page fields are
      // filled only after the markup has loaded in the constructor.
      this.m_sectionList = new CommandSection[] { 
        this.w_page1.w_a, 
        this.w_page1.w_b, 
        this.w_page1.w_l1, 
        this.w_page1.w_l2, 
        this.w_page1.w_r1, 
        this.w_page1.w_r2, 
        this.w_page1.w_select, 
        this.w_page1.w_start, 
        this.w_page1.w_x, 
        this.w_page1.w_y, 
        this.w_page2.w_l3, 
        this.w_page2.w_leftStickDown, 
        this.w_page2.w_leftStickLeft, 
        this.w_page2.w_leftStickRight, 
        this.w_page2.w_leftStickUp, 
        this.w_page2.w_r3, 
        this.w_page2.w_rightStickDown, 
        this.w_page2.w_rightStickLeft, 
        this.w_page2.w_rightStickRight, 
        this.w_page2.w_rightStickUp, 
        this.w_page3.w_e, 
        this.w_page3.w_ne, 
        this.w_page3.w_n, 
        this.w_page3.w_nw, 
        this.w_page3.w_se, 
        this.w_page3.w_s, 
        this.w_page3.w_sw, 
        this.w_page3.w_w };
      this.ApplyLocalizationStrings();
      this.UpdateApplyStatus();
      // The branding object receives the whole list before any section's own Initialize runs.
      this.BrandingParent.SetupCommandSection(this.m_sectionList);

      foreach (CommandSection cs in m_sectionList)
      {
        cs.Initialize();
      }
    }

    public void Uninitialize()
    {
      foreach (CommandSection cs in m_sectionList)
      {
        cs.Uninitialize();
      }
    }

    public void ApplyLocalizationStrings()
    {
      this.w_apply.Content = Localize.Apply.ToUpper();
      this.w_reset.Content = Localize.Reset.ToUpper();
    }

    /// <summary>
    /// Apply is enabled exactly when a device is present; null disables it.
    /// </summary>
    private void UpdateApplyStatus()
    {
      if (this.m_device == null)
      {
        this.w_apply.IsEnabled = false;
      }
      else
      {
        this.w_apply.IsEnabled = true;
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
    {
      // Binds the named instance method of this control to the given delegate type.
      return System.Delegate.CreateDelegate(delegateType, this, handler);
    }

    private void Event_PageChanged_Event(object sender, PagePipSelectedEventArgs e)
    {
      // Events raised before the control has finished initializing are ignored.
      if (!this.IsInitialized)
      {
        return;
      }

      // Selected counts from 1; any value outside 1 to 3 starts no storyboard.
      switch (this.w_pagePips.Selected)
      {
        case 1:
          this.ShowPage1_BeginStoryboard.Storyboard.Begin();
          break;
        case 2:
          this.ShowPage2_BeginStoryboard.Storyboard.Begin();
          break;
        case 3:
          this.ShowPage3_BeginStoryboard.Storyboard.Begin();
          break;
        default:
          break;
      }
    }

    private void Event_Apply_Click(object sender, RoutedEventArgs e)
    {
      // With no parent set, the click does nothing.
      if (this.m_programmingParent == null)
      {
        return;
      }

      this.m_programmingParent.Apply();
    }

    private void Event_Reset_Click(object sender, RoutedEventArgs e)
    {
      if (this.m_programmingParent == null)
      {
        return;
      }

      this.m_programmingParent.Reset();
    }

    /// <summary>
    /// The markup loads only once: _contentLoaded is set before loading, so repeated calls return
    /// at once.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
      {
        return;
      }

      this._contentLoaded = true;
      Uri resourceLocator = new Uri("/d0fe6afe_1f22_42ca_950e_1c86f18575d8;component/ctrlr/programming/programming.xaml", UriKind.Relative);
      Application.LoadComponent(this, resourceLocator);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      // Each id matches one named element in the markup. Ids 10, 11 and 12 also attach the pip and
      // button handlers, and any other id only sets _contentLoaded.
      switch (connectionId)
      {
        case 1:
          this.ShowPage2_BeginStoryboard = (BeginStoryboard)target;
          break;
        case 2:
          this.ShowPage3_BeginStoryboard = (BeginStoryboard)target;
          break;
        case 3:
          this.ShowPage1_BeginStoryboard = (BeginStoryboard)target;
          break;
        case 4:
          this.LayoutRoot = (Grid)target;
          break;
        case 5:
          this.StoryboardHolder = (Rectangle)target;
          break;
        case 6:
          this.w_programmingGid = (Grid)target;
          break;
        case 7:
          this.w_page1 = (ProgrammingPage1)target;
          break;
        case 8:
          this.w_page2 = (ProgrammingPage2)target;
          break;
        case 9:
          this.w_page3 = (ProgrammingPage3)target;
          break;
        case 10:
          this.w_pagePips = (PagePipsWithArrows)target;
          this.w_pagePips.SelectedChanged += new EventHandler<PagePipSelectedEventArgs>(this.Event_PageChanged_Event);
          break;
        case 11:
          this.w_apply = (Button)target;
          this.w_apply.Click += new RoutedEventHandler(this.Event_Apply_Click);
          break;
        case 12:
          this.w_reset = (Button)target;
          this.w_reset.Click += new RoutedEventHandler(this.Event_Reset_Click);
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }
  }
}
