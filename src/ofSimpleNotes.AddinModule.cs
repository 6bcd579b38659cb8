/*
 * Hosts the notes add-in inside Excel, Word, PowerPoint and Outlook. It builds one notes pane per
 * host, plus a command bar, a menu entry and a ribbon toggle; each of these shows or hides the
 * panes through ShowNotesPane and then aligns every button's pressed state. Shared data is set up
 * when a host's pane manager raises its initialize event. It is released on finalize or, for one
 * Outlook version, on quit. Note changes pass through the RefreshOneNote, RefreshAllNotes and
 * RemoveOneNote overloads, which update the running host's panes, can skip the pane that made the
 * change, and can forward the change to the other hosts through Notes.
 */
using System;
using System.Threading;
using System.Globalization;
using DevExpress.Utils;
using System.ComponentModel;
using DevExpress.XtraBars;
using System.Runtime.InteropServices;
using ObroVik.MSO;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes
{
	/// <summary>
	///   Add-in Express Add-in Module
	/// </summary>
	[GuidAttribute("31AF334F-0654-4BBB-88CA-CB2366167005"), ProgId("ofSimpleNotes.AddinModule")]
	public partial class AddinModule : ADXAddinModule
	{
		/// <summary>
		/// newCulture is built from the host's UI language ID in the initialize handler and becomes
		/// the thread's current culture; OldCulture holds the culture that was current just before.
		/// </summary>
		private System.Globalization.CultureInfo newCulture;
		private System.Globalization.CultureInfo OldCulture;

		private ObroVik.XL.ADXExcelTaskPanesCollectionItem adxExcelNotesPane;
		private ObroVik.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointNotesPane;
		private ObroVik.OL.ADXOlFormsCollectionItem adxOutlookNotesPane;
		private ObroVik.WD.ADXWordTaskPanesCollectionItem adxWordNotesPane;

		private System.Windows.Forms.ImageList _imageList32;
		private ObroVik.MSO.ADXCommandBar _cmdBarCommon;
		private ObroVik.MSO.ADXCommandBarButton _btnShowCmdBarCommon;
		private ObroVik.MSO.ADXMainMenu _mainMenuExcel;
		private ObroVik.MSO.ADXCommandBarPopup _cmdBarPopupExcel;
		private ObroVik.MSO.ADXCommandBarButton _btnShowMainMenuExcel;
		private ObroVik.MSO.ADXMainMenu _mainMenuWord;
		private ObroVik.MSO.ADXCommandBarPopup _cmdBarPopupWord;
		private ObroVik.MSO.ADXCommandBarButton _btnShowWordMainMenu;
		private ObroVik.MSO.ADXMainMenu _mainMenuPowerPoint;
		private ObroVik.MSO.ADXCommandBarPopup _cmdBarPopupPowerPoint;
		private ObroVik.MSO.ADXCommandBarButton _btnShowMainMenuPowerPoint;
		private ObroVik.MSO.ADXRibbonTab _ribbonTab;
		private ObroVik.MSO.ADXRibbonGroup _ribbonGroupNoteAndDo;
		private ObroVik.MSO.ADXRibbonButton _btnShowRibbon;
		private ObroVik.MSO.ADXOutlookAppEvents _outlookEventProvider;
		private ObroVik.MSO.ADXOlExplorerCommandBar _cmdBarOutlook;
		private ObroVik.MSO.ADXCommandBarButton _btnShowCmdBarOutlook;
		private System.Windows.Forms.ImageList _imageList16;
		private ObroVik.MSO.ADXOlExplorerMainMenu _mainMenuOutlook;
		private ObroVik.MSO.ADXCommandBarPopup _cmdBarPopupOutlook;
		private ObroVik.MSO.ADXCommandBarButton _btnShowMainMenuOutlook;
		private DevExpress.LookAndFeel.DefaultLookAndFeel _defaultLookAndFeel;

        internal bool FirstFormShown = false;

		private ObroVik.OL.ADXOlFormsManager _outlookFormsManager;
		private ObroVik.XL.ADXExcelTaskPanesManager _excelTaskPanesManager;
		private ObroVik.PP.ADXPowerPointTaskPanesManager _powerPointTaskPanesManager;
		private ObroVik.WD.ADXWordTaskPanesManager _wordTaskPanesManager;
		private System.ComponentModel.IContainer components;
	    
		public AddinModule()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each host manager gets exactly one pane item, whose class name string names the pane
		/// type it shows, and its initialize event leads to InitializeAddinData. All command bar
		/// and menu buttons share CommandBarMainMenuButtonShowClickEventHandler, while the ribbon
		/// toggle has its own handler. Every button starts pressed or down, matching a shown pane.
		/// In captions, a doubled ampersand shows one literal ampersand, because a single one marks
		/// an access key.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this._excelTaskPanesManager = new ObroVik.XL.ADXExcelTaskPanesManager(this.components);
            this.adxExcelNotesPane = new ObroVik.XL.ADXExcelTaskPanesCollectionItem(this.components);
            this._powerPointTaskPanesManager = new ObroVik.PP.ADXPowerPointTaskPanesManager(this.components);
            this.adxPowerPointNotesPane = new ObroVik.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this._wordTaskPanesManager = new ObroVik.WD.ADXWordTaskPanesManager(this.components);
            this.adxWordNotesPane = new ObroVik.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._imageList32 = new System.Windows.Forms.ImageList(this.components);
            this._cmdBarCommon = new ObroVik.MSO.ADXCommandBar(this.components);
            this._btnShowCmdBarCommon = new ObroVik.MSO.ADXCommandBarButton(this.components);
            this._imageList16 = new System.Windows.Forms.ImageList(this.components);
            this._mainMenuExcel = new ObroVik.MSO.ADXMainMenu(this.components);
            this._cmdBarPopupExcel = new ObroVik.MSO.ADXCommandBarPopup(this.components);
            this._btnShowMainMenuExcel = new ObroVik.MSO.ADXCommandBarButton(this.components);
            this._mainMenuWord = new ObroVik.MSO.ADXMainMenu(this.components);
            this._cmdBarPopupWord = new ObroVik.MSO.ADXCommandBarPopup(this.components);
            this._btnShowWordMainMenu = new ObroVik.MSO.ADXCommandBarButton(this.components);
            this._mainMenuPowerPoint = new ObroVik.MSO.ADXMainMenu(this.components);
            this._cmdBarPopupPowerPoint = new ObroVik.MSO.ADXCommandBarPopup(this.components);
            this._btnShowMainMenuPowerPoint = new ObroVik.MSO.ADXCommandBarButton(this.components);
            this._ribbonTab = new ObroVik.MSO.ADXRibbonTab(this.components);
            this._ribbonGroupNoteAndDo = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this._btnShowRibbon = new ObroVik.MSO.ADXRibbonButton(this.components);
            this._outlookFormsManager = new ObroVik.OL.ADXOlFormsManager(this.components);
            this.adxOutlookNotesPane = new ObroVik.OL.ADXOlFormsCollectionItem(this.components);
            this._outlookEventProvider = new ObroVik.MSO.ADXOutlookAppEvents(this.components);
            this._cmdBarOutlook = new ObroVik.MSO.ADXOlExplorerCommandBar(this.components);
            this._btnShowCmdBarOutlook = new ObroVik.MSO.ADXCommandBarButton(this.components);
            this._mainMenuOutlook = new ObroVik.MSO.ADXOlExplorerMainMenu(this.components);
            this._cmdBarPopupOutlook = new ObroVik.MSO.ADXCommandBarPopup(this.components);
            this._btnShowMainMenuOutlook = new ObroVik.MSO.ADXCommandBarButton(this.components);
            this._defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            // 
            // _excelTaskPanesManager
            // 
            this._excelTaskPanesManager.Items.Add(this.adxExcelNotesPane);
            this._excelTaskPanesManager.ADXInitialize += new ObroVik.XL.ADXInitializeEventHandler(this.ExcelTaskPanesManagerInitializeEventHandler);
            this._excelTaskPanesManager.SetOwner(this);
            // 
            // adxExcelNotesPane
            // 
            this.adxExcelNotesPane.AllowedDropPositions = ObroVik.XL.ADXExcelAllowedDropPositions.adxadpPositionTop | ObroVik.XL.ADXExcelAllowedDropPositions.adxadpPositionBottom | ObroVik.XL.ADXExcelAllowedDropPositions.adxadpPositionLeft | ObroVik.XL.ADXExcelAllowedDropPositions.adxadpPositionRight;
            this.adxExcelNotesPane.AlwaysShowHeader = true;
            this.adxExcelNotesPane.CloseButton = true;
            this.adxExcelNotesPane.IsDragDropAllowed = true;
            this.adxExcelNotesPane.IsHiddenStateAllowed = false;
            this.adxExcelNotesPane.Position = ObroVik.XL.ADXExcelTaskPanePosition.adxelpRight;
            this.adxExcelNotesPane.RegionBorder = ObroVik.XL.ADXRegionBorderStyle.adxRegionBorderNone;
            this.adxExcelNotesPane.TaskPaneClassName = "ObroVik.AddIns.ofSimpleNotes.ExcelNotesPane";
            // 
            // _powerPointTaskPanesManager
            // 
            this._powerPointTaskPanesManager.Items.Add(this.adxPowerPointNotesPane);
            this._powerPointTaskPanesManager.ADXInitialize += new ObroVik.PP.ADXInitializeEventHandler(this.PowerPointTaskPanesManagerInitializeEverntHandler);
            this._powerPointTaskPanesManager.SetOwner(this);
            // 
            // adxPowerPointNotesPane
            // 
            this.adxPowerPointNotesPane.AllowedDropPositions = ObroVik.PP.ADXPowerPointAllowedDropPositions.adxppdpPositionTop | ObroVik.PP.ADXPowerPointAllowedDropPositions.adxppdpPositionBottom | ObroVik.PP.ADXPowerPointAllowedDropPositions.adxppdpPositionLeft | ObroVik.PP.ADXPowerPointAllowedDropPositions.adxppdpPositionRight;
            this.adxPowerPointNotesPane.AlwaysShowHeader = true;
            this.adxPowerPointNotesPane.CloseButton = true;
            this.adxPowerPointNotesPane.IsDragDropAllowed = true;
            this.adxPowerPointNotesPane.IsHiddenStateAllowed = false;
            this.adxPowerPointNotesPane.Position = ObroVik.PP.ADXPowerPointTaskPanePosition.adxpptpRight;
            this.adxPowerPointNotesPane.RegionBorder = ObroVik.PP.ADXRegionBorderStyle.adxRegionBorderNone;
            this.adxPowerPointNotesPane.TaskPaneClassName = "ObroVik.AddIns.ofSimpleNotes.PowerPointNotesPane";
            // 
            // _wordTaskPanesManager
            // 
            this._wordTaskPanesManager.Items.Add(this.adxWordNotesPane);
            this._wordTaskPanesManager.ADXInitialize += new ObroVik.WD.ADXInitializeEventHandler(this.WordTaskPanesManagerInitializingEventHandler);
            this._wordTaskPanesManager.SetOwner(this);
            // 
            // adxWordNotesPane
            // 
            this.adxWordNotesPane.AllowedDropPositions = ObroVik.WD.ADXWordAllowedDropPositions.adxwdpPositionTop | ObroVik.WD.ADXWordAllowedDropPositions.adxwdpPositionBottom | ObroVik.WD.ADXWordAllowedDropPositions.adxwdpPositionLeft | ObroVik.WD.ADXWordAllowedDropPositions.adxwdpPositionRight;
            this.adxWordNotesPane.AlwaysShowHeader = true;
            this.adxWordNotesPane.CloseButton = true;
            this.adxWordNotesPane.IsDragDropAllowed = true;
            this.adxWordNotesPane.IsHiddenStateAllowed = false;
            this.adxWordNotesPane.Position = ObroVik.WD.ADXWordTaskPanePosition.adxwdpRight;
            this.adxWordNotesPane.RegionBorder = ObroVik.WD.ADXRegionBorderStyle.adxRegionBorderNone;
            this.adxWordNotesPane.TaskPaneClassName = "ObroVik.AddIns.ofSimpleNotes.WordNotesPane";
            // 
            // _imageList32
            // 
            this._imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList32.ImageStream")));
            this._imageList32.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList32.Images.SetKeyName(0, "note&todo-32.png");
            // 
            // _cmdBarCommon
            // 
            this._cmdBarCommon.CommandBarName = "IxneNex.com";
            this._cmdBarCommon.CommandBarTag = "fb197581-0eaa-457c-a4d7-acefe7211fac";
            this._cmdBarCommon.Controls.Add(this._btnShowCmdBarCommon);
            this._cmdBarCommon.SupportedApps = ObroVik.MSO.ADXOfficeHostApp.ohaExcel | ObroVik.MSO.ADXOfficeHostApp.ohaWord | ObroVik.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this._cmdBarCommon.Temporary = true;
            this._cmdBarCommon.UpdateCounter = 62;
            // 
            // _btnShowCmdBarCommon
            // 
            this._btnShowCmdBarCommon.Caption = "Note&&Do";
            this._btnShowCmdBarCommon.ControlTag = "394e08f0-ec9f-4605-bf8a-d1b76ccabb3d";
            this._btnShowCmdBarCommon.Image = 0;
            this._btnShowCmdBarCommon.ImageList = this._imageList16;
            this._btnShowCmdBarCommon.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this._btnShowCmdBarCommon.State = ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            this._btnShowCmdBarCommon.Style = ObroVik.MSO.ADXMsoButtonStyle.adxMsoButtonIcon;
            this._btnShowCmdBarCommon.Temporary = true;
            this._btnShowCmdBarCommon.TooltipText = "Note&&Do for Microsoft Office";
            this._btnShowCmdBarCommon.UpdateCounter = 36;
            this._btnShowCmdBarCommon.Click += new ObroVik.MSO.ADXClick_EventHandler(this.CommandBarMainMenuButtonShowClickEventHandler);
            // 
            // _imageList16
            // 
            this._imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList16.ImageStream")));
            this._imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList16.Images.SetKeyName(0, "note&todo-16.bmp");
            // 
            // _mainMenuExcel
            // 
            this._mainMenuExcel.CommandBarName = "Worksheet Menu Bar";
            this._mainMenuExcel.CommandBarTag = "3511c672-67e0-4464-988e-5fd99a539e04";
            this._mainMenuExcel.Controls.Add(this._cmdBarPopupExcel);
            this._mainMenuExcel.SupportedApp = ObroVik.MSO.ADXOfficeHostApp.ohaExcel;
            this._mainMenuExcel.SupportedApps = ObroVik.MSO.ADXOfficeHostApp.ohaExcel;
            this._mainMenuExcel.Temporary = true;
            this._mainMenuExcel.UpdateCounter = 49;
            // 
            // _cmdBarPopupExcel
            // 
            this._cmdBarPopupExcel.AfterID = 30010;
            this._cmdBarPopupExcel.Caption = "IxneNex.com";
            this._cmdBarPopupExcel.Controls.Add(this._btnShowMainMenuExcel);
            this._cmdBarPopupExcel.ControlTag = "IXNENEX.ADDINS.TOOLBAR";
            this._cmdBarPopupExcel.Temporary = true;
            this._cmdBarPopupExcel.UpdateCounter = 9;
            // 
            // _btnShowMainMenuExcel
            // 
            this._btnShowMainMenuExcel.Caption = "Note&&Do";
            this._btnShowMainMenuExcel.ControlTag = "84a3ac92-03a3-4700-b2b0-c74f40f23dff";
            this._btnShowMainMenuExcel.Image = 0;
            this._btnShowMainMenuExcel.ImageList = this._imageList16;
            this._btnShowMainMenuExcel.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this._btnShowMainMenuExcel.State = ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            this._btnShowMainMenuExcel.Style = ObroVik.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this._btnShowMainMenuExcel.Temporary = true;
            this._btnShowMainMenuExcel.TooltipText = "Note&&Do for Microsoft Office";
            this._btnShowMainMenuExcel.UpdateCounter = 31;
            this._btnShowMainMenuExcel.Click += new ObroVik.MSO.ADXClick_EventHandler(this.CommandBarMainMenuButtonShowClickEventHandler);
            // 
            // _mainMenuWord
            // 
            this._mainMenuWord.CommandBarName = "Menu Bar";
            this._mainMenuWord.CommandBarTag = "3511c672-67e0-4464-988e-5fd99a539e04";
            this._mainMenuWord.Controls.Add(this._cmdBarPopupWord);
            this._mainMenuWord.SupportedApp = ObroVik.MSO.ADXOfficeHostApp.ohaWord;
            this._mainMenuWord.SupportedApps = ObroVik.MSO.ADXOfficeHostApp.ohaWord;
            this._mainMenuWord.Temporary = true;
            this._mainMenuWord.UpdateCounter = 55;
            // 
            // _cmdBarPopupWord
            // 
            this._cmdBarPopupWord.AfterID = 30010;
            this._cmdBarPopupWord.Caption = "IxneNex.com";
            this._cmdBarPopupWord.Controls.Add(this._btnShowWordMainMenu);
            this._cmdBarPopupWord.ControlTag = "IXNENEX.ADDINS.TOOLBAR";
            this._cmdBarPopupWord.Temporary = true;
            this._cmdBarPopupWord.UpdateCounter = 12;
            // 
            // _btnShowWordMainMenu
            // 
            this._btnShowWordMainMenu.Caption = "NoteDo";
            this._btnShowWordMainMenu.ControlTag = "84a3ac92-03a3-4700-b2b0-c74f40f23dff";
            this._btnShowWordMainMenu.Image = 0;
            this._btnShowWordMainMenu.ImageList = this._imageList16;
            this._btnShowWordMainMenu.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this._btnShowWordMainMenu.State = ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            this._btnShowWordMainMenu.Style = ObroVik.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this._btnShowWordMainMenu.Temporary = true;
            this._btnShowWordMainMenu.TooltipText = "Note&&Do for Microsoft Office";
            this._btnShowWordMainMenu.UpdateCounter = 33;
            this._btnShowWordMainMenu.Click += new ObroVik.MSO.ADXClick_EventHandler(this.CommandBarMainMenuButtonShowClickEventHandler);
            // 
            // _mainMenuPowerPoint
            // 
            this._mainMenuPowerPoint.CommandBarName = "Menu Bar";
            this._mainMenuPowerPoint.CommandBarTag = "3511c672-67e0-4464-988e-5fd99a539e04";
            this._mainMenuPowerPoint.Controls.Add(this._cmdBarPopupPowerPoint);
            this._mainMenuPowerPoint.SupportedApp = ObroVik.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this._mainMenuPowerPoint.SupportedApps = ObroVik.MSO.ADXOfficeHostApp.ohaPowerPoint;
            this._mainMenuPowerPoint.Temporary = true;
            this._mainMenuPowerPoint.UpdateCounter = 59;
            // 
            // _cmdBarPopupPowerPoint
            // 
            this._cmdBarPopupPowerPoint.AfterID = 30010;
            this._cmdBarPopupPowerPoint.Caption = "IxneNex.com";
            this._cmdBarPopupPowerPoint.Controls.Add(this._btnShowMainMenuPowerPoint);
            this._cmdBarPopupPowerPoint.ControlTag = "IXNENEX.ADDINS.TOOLBAR";
            this._cmdBarPopupPowerPoint.Temporary = true;
            this._cmdBarPopupPowerPoint.UpdateCounter = 14;
            // 
            // _btnShowMainMenuPowerPoint
            // 
            this._btnShowMainMenuPowerPoint.Caption = "Note&&Do";
            this._btnShowMainMenuPowerPoint.ControlTag = "84a3ac92-03a3-4700-b2b0-c74f40f23dff";
            this._btnShowMainMenuPowerPoint.Image = 0;
            this._btnShowMainMenuPowerPoint.ImageList = this._imageList16;
            this._btnShowMainMenuPowerPoint.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this._btnShowMainMenuPowerPoint.State = ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            this._btnShowMainMenuPowerPoint.Style = ObroVik.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this._btnShowMainMenuPowerPoint.Temporary = true;
            this._btnShowMainMenuPowerPoint.TooltipText = "Note&&Do for Microsoft Office";
            this._btnShowMainMenuPowerPoint.UpdateCounter = 32;
            this._btnShowMainMenuPowerPoint.Click += new ObroVik.MSO.ADXClick_EventHandler(this.CommandBarMainMenuButtonShowClickEventHandler);
            // 
            // _ribbonTab
            // 
            this._ribbonTab.Caption = "IxneNex.com";
            this._ribbonTab.Controls.Add(this._ribbonGroupNoteAndDo);
            this._ribbonTab.Id = "IXNENEX.TAB";
            this._ribbonTab.Ribbons = ((ObroVik.MSO.ADXRibbons)((ObroVik.MSO.ADXRibbons.adxrbWord | ObroVik.MSO.ADXRibbons.adxrbWorkbook | ObroVik.MSO.ADXRibbons.adxrbPowerPoint)));
            this._ribbonTab.Shared = true;
            // 
            // _ribbonGroupNoteAndDo
            // 
            this._ribbonGroupNoteAndDo.Caption = "Note&&Do";
            this._ribbonGroupNoteAndDo.Controls.Add(this._btnShowRibbon);
            this._ribbonGroupNoteAndDo.Id = "adxRibbonGroup_ba54c29f48894576af908202a371c5a5";
            this._ribbonGroupNoteAndDo.ImageTransparentColor = System.Drawing.Color.Transparent;
            this._ribbonGroupNoteAndDo.Ribbons = ((ObroVik.MSO.ADXRibbons)((ObroVik.MSO.ADXRibbons.adxrbWord | ObroVik.MSO.ADXRibbons.adxrbWorkbook | ObroVik.MSO.ADXRibbons.adxrbPowerPoint)));
            // 
            // _btnShowRibbon
            // 
            this._btnShowRibbon.Caption = "Note&&Do";
            this._btnShowRibbon.Id = "adxRibbonButton_29ffe271689943078e34518e8765c693";
            this._btnShowRibbon.Image = 0;
            this._btnShowRibbon.ImageList = this._imageList32;
            this._btnShowRibbon.ImageTransparentColor = System.Drawing.Color.Transparent;
            this._btnShowRibbon.Pressed = true;
            this._btnShowRibbon.Ribbons = ((ObroVik.MSO.ADXRibbons)((ObroVik.MSO.ADXRibbons.adxrbWord | ObroVik.MSO.ADXRibbons.adxrbWorkbook | ObroVik.MSO.ADXRibbons.adxrbPowerPoint)));
            this._btnShowRibbon.ScreenTip = "Note && Do for Microsoft Office";
            this._btnShowRibbon.Size = ObroVik.MSO.ADXRibbonXControlSize.adxLarge;
            this._btnShowRibbon.ToggleButton = true;
            this._btnShowRibbon.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.RibbonButtonShowClickEventHandler);
            // 
            // _outlookFormsManager
            // 
            this._outlookFormsManager.Items.Add(this.adxOutlookNotesPane);
            this._outlookFormsManager.OnInitialize += new ObroVik.OL.ADXOlFormsManager.OnComponentInitialize_EventHandler(this.OutlookFormsManagerInitializeEventHandler);
            this._outlookFormsManager.SetOwner(this);
            // 
            // adxOutlookNotesPane
            // 
            this.adxOutlookNotesPane.AlwaysShowHeader = true;
            this.adxOutlookNotesPane.Cached = ObroVik.OL.ADXOlCachingStrategy.adxolcsCacheNever;
            this.adxOutlookNotesPane.CloseButton = true;
            this.adxOutlookNotesPane.ExplorerAllowedDropRegions = ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrTop | ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrBottom | ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrLeft | ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrRight;
            this.adxOutlookNotesPane.ExplorerItemTypes = ObroVik.OL.ADXOlExplorerItemTypes.adxoletMailItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletAppointmentItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletContactItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletJournalItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletNoteItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletPostItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletTaskItem | ObroVik.OL.ADXOlExplorerItemTypes.adxoletReportItem;
            this.adxOutlookNotesPane.ExplorerLayout = ObroVik.OL.ADXOlExplorerLayout.adxolelRight | ObroVik.OL.ADXOlExplorerLayout.adxolelLeft | ObroVik.OL.ADXOlExplorerLayout.adxolelBottom | ObroVik.OL.ADXOlExplorerLayout.adxolelTop;
            this.adxOutlookNotesPane.FormClassName = "ObroVik.AddIns.ofSimpleNotes.OlNotesPane";
            this.adxOutlookNotesPane.IsDragDropAllowed = true;
            this.adxOutlookNotesPane.RegionBorder = ObroVik.OL.ADXRegionBorderStyle.adxRegionBorderNone;
            // 
            // _outlookEventProvider
            // 
            this._outlookEventProvider.Quit += new System.EventHandler(this.OutlookQuitEventHandler);
            // 
            // _cmdBarOutlook
            // 
            this._cmdBarOutlook.CommandBarName = "IxneNex.com";
            this._cmdBarOutlook.CommandBarTag = "0eb2091f-0ec5-4263-a2fc-05471806bc7c";
            this._cmdBarOutlook.Controls.Add(this._btnShowCmdBarOutlook);
            this._cmdBarOutlook.Temporary = true;
            this._cmdBarOutlook.UpdateCounter = 24;
            // 
            // _btnShowCmdBarOutlook
            // 
            this._btnShowCmdBarOutlook.Caption = "Note&&Do";
            this._btnShowCmdBarOutlook.ControlTag = "eac4f821-2ab6-424d-aef2-83f0b50bb051";
            this._btnShowCmdBarOutlook.Image = 0;
            this._btnShowCmdBarOutlook.ImageList = this._imageList16;
            this._btnShowCmdBarOutlook.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this._btnShowCmdBarOutlook.State = ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            this._btnShowCmdBarOutlook.Style = ObroVik.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this._btnShowCmdBarOutlook.Temporary = true;
            this._btnShowCmdBarOutlook.TooltipText = "Note&&Do for Microsoft Office";
            this._btnShowCmdBarOutlook.UpdateCounter = 19;
            this._btnShowCmdBarOutlook.Click += new ObroVik.MSO.ADXClick_EventHandler(this.CommandBarMainMenuButtonShowClickEventHandler);
            // 
            // _mainMenuOutlook
            // 
            this._mainMenuOutlook.CommandBarName = "Menu Bar";
            this._mainMenuOutlook.CommandBarTag = "3ac2d500-88cb-4bbf-899a-6ded810af616";
            this._mainMenuOutlook.Controls.Add(this._cmdBarPopupOutlook);
            this._mainMenuOutlook.Temporary = true;
            this._mainMenuOutlook.UpdateCounter = 7;
            this._mainMenuOutlook.UseForRibbon = true;
            // 
            // _cmdBarPopupOutlook
            // 
            this._cmdBarPopupOutlook.Caption = "IxneNex.com";
            this._cmdBarPopupOutlook.Controls.Add(this._btnShowMainMenuOutlook);
            this._cmdBarPopupOutlook.ControlTag = "IXNENEX.ADDINS.TOOLBAR";
            this._cmdBarPopupOutlook.Temporary = true;
            this._cmdBarPopupOutlook.UpdateCounter = 5;
            // 
            // _btnShowMainMenuOutlook
            // 
            this._btnShowMainMenuOutlook.Caption = "Note&&Do";
            this._btnShowMainMenuOutlook.ControlTag = "234448f3-923a-47a0-8d3d-4c0cc181a023";
            this._btnShowMainMenuOutlook.Image = 0;
            this._btnShowMainMenuOutlook.ImageList = this._imageList16;
            this._btnShowMainMenuOutlook.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this._btnShowMainMenuOutlook.State = ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            this._btnShowMainMenuOutlook.Style = ObroVik.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this._btnShowMainMenuOutlook.Temporary = true;
            this._btnShowMainMenuOutlook.TooltipText = "Note&&Do for Microsoft Office";
            this._btnShowMainMenuOutlook.UpdateCounter = 15;
            this._btnShowMainMenuOutlook.Click += new ObroVik.MSO.ADXClick_EventHandler(this.CommandBarMainMenuButtonShowClickEventHandler);
            // 
            // _defaultLookAndFeel
            // 
            this._defaultLookAndFeel.LookAndFeel.SkinName = "Ixnenex_Blue1";
            // 
            // AddinModule
            // 
            this.AddinName = "Note and Do for Microsoft Office";
            this.Description = "Note and Do for Microsoft Office";
            this.HandleShortcuts = true;
            this.Namespace = "http://schemas.add-in-express.com/excel/customui";
            this.SupportedApps = ((ObroVik.MSO.ADXOfficeHostApp)((((ObroVik.MSO.ADXOfficeHostApp.ohaExcel | ObroVik.MSO.ADXOfficeHostApp.ohaOutlook) 
            | ObroVik.MSO.ADXOfficeHostApp.ohaWord) 
            | ObroVik.MSO.ADXOfficeHostApp.ohaPowerPoint)));
            this.AddinInitialize += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModuleInitializeEventHandler);
            this.AddinStartupComplete += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModuleStartupCompleteEventHandler);
            this.AddinFinalize += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModuleFinalizeEventHandler);
            this.AddinBeginShutdown += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModuleShuttingdown);
            this.OnSendMessage += new ObroVik.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnRibbonBeforeLoad += new ObroVik.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModuleRibbonLoadingEventHandler);
            this.OfficeColorSchemeChanged += new ObroVik.MSO.OfficeColorSchemeChanged_EventHandler(this.AddinModuleOfficeColorSchemeChangedEventHandler);

		}

		/// <summary>
		/// This method is required to support the Add-in Express Add-in Module designer.
		/// Do not use the code editor to modify the contents of this method.
		/// </summary>
		public override System.ComponentModel.IContainer GetContainer()
		{
			// Returns the container that InitializeComponent filled, and creates an empty one only
			// while the field is still null.
			if (components == null)
				components = new System.ComponentModel.Container();
			return components;
		}
		#region ADX Register/Unregister Functions
		/// <summary>
		/// COM registration hooks, called with the add-in type when the assembly is registered or
		/// unregistered for COM; the framework's static methods do the host registration.
		/// </summary>
		[ComRegisterFunctionAttribute]
		public static void AddinRegister(Type t)
		{
			ObroVik.MSO.ADXAddinModule.ADXRegister(t);
		}

		[ComUnregisterFunctionAttribute]
		public static void AddinUnregister(Type t)
		{
			ObroVik.MSO.ADXAddinModule.ADXUnregister(t);
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}
		#endregion
		#region Local properties
		/// <summary>
		/// The base singleton cast down; null when the running module is not an AddinModule.
		/// </summary>
		public static AddinModule CurrentInstance
		{
			get	{return ADXAddinModule.CurrentInstance as AddinModule;}
		}
		/// <summary>
		/// Each host property casts HostApplication, so it is null unless that host is running. The
		/// guards below that test all four for null return early when the host matches none of
		/// them.
		/// </summary>
		public Microsoft.Office.Interop.Excel._Application ExcelApp
		{
			get {return this.HostApplication as Microsoft.Office.Interop.Excel._Application;}
		}
		public Microsoft.Office.Interop.Outlook._Application OutlookApp
		{
			get {return this.HostApplication as Microsoft.Office.Interop.Outlook._Application;}
		}
		public Microsoft.Office.Interop.PowerPoint._Application PowerPointApp 
		{
			get { return this.HostApplication as Microsoft.Office.Interop.PowerPoint._Application; }		}
		public Microsoft.Office.Interop.Word._Application WordApp 
		{
			get { return this.HostApplication as Microsoft.Office.Interop.Word._Application; }		}
		#endregion
		#region Private methods
		
		/// <summary>
		/// Returns the to-do viewer of the PowerPoint pane that holds keyboard focus. It returns
		/// null when PowerPoint is not the host, no pane is focused, the pane is hidden or has no
		/// main control, or the active tab is not the to-do tab.
		/// </summary>
		private ObroVik.AddIns.ofSimpleNotes.Widgets.ToDoListViewer GetPowerPointFocusedToDoViewer()
		{
			// Items[0] is the single pane item added in InitializeComponent, so the count check
			// guards that index.
			if (SimpleNotes.PowerPointNotStarted || this._powerPointTaskPanesManager.Items.Count <= 0) return null;

			PowerPointNotesPane pane = null;
			// Instances that are not PowerPointNotesPane are skipped, and the first focused one
			// ends the search.
			for (int i = 0; i < this._powerPointTaskPanesManager.Items[0].TaskPaneInstances.Count; i++)
			{
				var ppane = this._powerPointTaskPanesManager.Items[0].TaskPaneInstances[i] as PowerPointNotesPane;
				if (ppane == null) continue;
				if (ppane.ContainsFocus)
				{
					pane = ppane;
					break;
				}
			}

			if (pane == null || !pane.Visible || pane.MainControl == null) return null;

			if (pane.MainControl.ActiveTabType == Widgets.MainControlTabType.ToDo) return pane.ToDoViewer;

			return null;
		}
		/// <summary>
		/// Sets up shared state in a fixed order: SimpleNotes first, then resources, then the host
		/// task model (which reads SimpleNotes' host flags), and the notes store last.
		/// </summary>
		private void InitializeAddinData()
		{
			SimpleNotes.Initialize();
			ResourcesManager.Initialize();
			InitializeHostTaskModel();
			Notes.Load();
		}
		/// <summary>
		/// Picks one task file per host, with the first matching flag winning in the order Excel,
		/// Outlook, PowerPoint, Word. For example, in PowerPoint tasks use PowerPointTasks.xml and
		/// a key-down handler is added for Ctrl+N. If no flag matches, the name is passed on
		/// unchanged.
		/// </summary>
		private void InitializeHostTaskModel()
		{
			String taskFileName = String.Empty;
			if (SimpleNotes.ExcelStarted) taskFileName = "ExcelTasks.xml";
			else if (SimpleNotes.OutlookStarted) taskFileName = "OutlookTasks.xml";
			else if (SimpleNotes.PowerPointStarted)
			{
				taskFileName = "PowerPointTasks.xml";
				OnKeyDown += new ObroVik.MSO.ADXKeyDown_EventHandler(PowerPointKeyDownEventHandler);
			}
			else if (SimpleNotes.WordStarted) taskFileName = "WordTasks.xml";

			// ConfigureManager is called with the chosen file before Manager is used to load the
			// host-referenced tasks.
			ObroVik.AddIns.ofSimpleNotes.Domain.HostTaskModel.ConfigureManager(taskFileName);
			ObroVik.AddIns.ofSimpleNotes.Domain.HostTaskModel.Manager.LoadHostReferencedTasks();
		}
		/// <summary>
		/// Maps the Office color scheme to a skin name and makes it the default DevExpress skin, so
		/// skinned controls that use the default follow the host theme.
		/// </summary>
		private void SetupControlsSkin(ObroVik.MSO.OfficeColorScheme theme)
		{
			DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(ObroVik.AddIns.Common.XL.adxSkinUtils.GetSkinName(theme));
		}
        /// <summary>
        /// Keeps every show button in step. True marks the ribbon toggle pressed and each command
        /// bar and menu button down; false releases them all. The command bar click handler reads
        /// this state to decide its next action.
        /// </summary>
        public void SetCommandBarAndRibbonButtonsPressedState(bool pressed)
        {
            _btnShowRibbon.Pressed = pressed;
            // Down and up map one-to-one onto true and false, so a later click can tell a shown
            // pane from a hidden one.
            var state = pressed ? ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown : ObroVik.MSO.ADXMsoButtonState.adxMsoButtonUp;
            _btnShowCmdBarCommon.State = state;
            _btnShowCmdBarOutlook.State = state;
            _btnShowMainMenuExcel.State = state;
            _btnShowMainMenuOutlook.State = state;
            _btnShowMainMenuPowerPoint.State = state;
            _btnShowWordMainMenu.State = state;
        }
		#endregion
		#region Event handlers for add-in events
		/// <summary>
		/// Skips all setup when SimpleNotes reports no supported apps, or when Excel or Word was
		/// started in automation mode.
		/// </summary>
		private void AddinModuleInitializeEventHandler(object sender, System.EventArgs e)
		{
			if (SimpleNotes.SupportedAppsIsNull || SimpleNotes.ExcelStartedInAutomationMode || SimpleNotes.WordStartedInAutomationMode) return;
			// For hosts with a major version below 12, the Outlook pane is limited to the left and
			// right layouts and drops into subpane regions instead.
			if (this.HostMajorVersion < 12)
			{
				this.adxOutlookNotesPane.ExplorerLayout = ObroVik.OL.ADXOlExplorerLayout.adxolelRight | ObroVik.OL.ADXOlExplorerLayout.adxolelLeft;
				this.adxOutlookNotesPane.ExplorerAllowedDropRegions = ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrTopSubpane | ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrBottomSubpane | ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrLeftSubpane | ObroVik.OL.ADXOlExplorerAllowedDropRegions.adxoledrRightSubpane;
			}
            // From major version 14 on, the Outlook explorer command bar is not used for the
            // ribbon.
            if (this.HostMajorVersion >= 14)
            {
                this._cmdBarOutlook.UseForRibbon = false;
            }

			this.OldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

			// The host's UI language ID is checked in the order Excel, Outlook, PowerPoint, Word,
			// and the first running host supplies the culture.
			if (this.ExcelApp != null) this.newCulture = new CultureInfo(this.ExcelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
			else if (this.OutlookApp != null) this.newCulture = new CultureInfo(this.OutlookApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
			else if (this.PowerPointApp != null) this.newCulture = new CultureInfo(this.PowerPointApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
			else if (this.WordApp != null) this.newCulture = new CultureInfo(this.WordApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));

			System.Threading.Thread.CurrentThread.CurrentCulture = this.newCulture;
		}
		/// <summary>
		/// Disposes ResourcesManager and releases the SimpleNotes skin at unload; the Outlook quit
		/// handler repeats these steps for one host version.
		/// </summary>
		private void AddinModuleFinalizeEventHandler(object sender, System.EventArgs e)
		{
			ResourcesManager.Dispose();
			SimpleNotes.Skin.ReleaseResources();
		}
		/// <summary>
		/// Re-applies the skin whenever the host theme changes, unless no supported apps were
		/// found.
		/// </summary>
		private void AddinModuleOfficeColorSchemeChangedEventHandler(object sender, ObroVik.MSO.OfficeColorScheme theme)
		{
			if (SimpleNotes.SupportedAppsIsNull) return;
			this.SetupControlsSkin(theme);
		}
		/// <summary>
		/// Edits the ribbon XML before the host loads it. In Outlook and PowerPoint, the designer
		/// namespace URI becomes a short prefix and the shared tab Id gets a host-specific name;
		/// for example, in Outlook the Id gains an OUTLOOK.RIBBON segment. Excel and Word keep the
		/// XML as built.
		/// </summary>
		private void AddinModuleRibbonLoadingEventHandler(object sender, ObroVik.MSO.ADXRibbonBeforeLoadEventArgs e)
		{
			if (SimpleNotes.OutlookStarted)
			{
				e.Xml = e.Xml.Replace("http://schemas.add-in-express.com/excel/customui", "Ixnenex");
				e.Xml = e.Xml.Replace("IXNENEX.TAB", "IXNENEX.OUTLOOK.RIBBON.TAB");
			}
			else if (SimpleNotes.PowerPointStarted)
			{
				e.Xml = e.Xml.Replace("http://schemas.add-in-express.com/excel/customui", "Ixnenex");
				e.Xml = e.Xml.Replace("IXNENEX.TAB", "IXNENEX.POWERPOINT.RIBBON.TAB");
			}
		}
		/// <summary>
		/// Saves the host-referenced tasks. The null check covers a shutdown that happens before
		/// the task model was configured.
		/// </summary>
		private void AddinModuleShuttingdown(object sender, EventArgs e)
		{
			if (ObroVik.AddIns.ofSimpleNotes.Domain.HostTaskModel.Manager != null) ObroVik.AddIns.ofSimpleNotes.Domain.HostTaskModel.Manager.SaveHostReferencedTasks();
		}
		/// <summary>
		/// Runs after the host finishes starting: on first start it shows the About form and help,
		/// then it applies the skin for the current color scheme.
		/// </summary>
		private void AddinModuleStartupCompleteEventHandler(object sender, System.EventArgs e)
		{
			if (SimpleNotes.SupportedAppsIsNull) return;
			this.ShowHelpAbout(BarItemVisibility.Always);
			this.SetupControlsSkin(this.OfficeColorScheme);
		}
		#endregion
		#region Event handlers for controls
		/// <summary>
		/// A button that is down means the pane is shown, so a click hides it. For example, State
		/// Down gives needToShow false; ShowNotesPane(false) then hides every pane, and all buttons
		/// are set up. Senders that are not command bar buttons are ignored.
		/// </summary>
		private void CommandBarMainMenuButtonShowClickEventHandler(object sender)
		{
            var buttonSender = sender as ObroVik.MSO.ADXCommandBarButton;
            if (buttonSender == null) return;
            var needToShow = buttonSender.State != ObroVik.MSO.ADXMsoButtonState.adxMsoButtonDown;
            ShowNotesPane(needToShow);
            SetCommandBarAndRibbonButtonsPressedState(needToShow);
		}
		/// <summary>
		/// Each host's manager raises its own initialize event, and all four route to
		/// InitializeAddinData.
		/// </summary>
		private void ExcelTaskPanesManagerInitializeEventHandler(object sender, ObroVik.XL.ADXInitializeEventArgs e)
		{
			this.InitializeAddinData();
		}
		private void OutlookFormsManagerInitializeEventHandler()
		{
			this.InitializeAddinData();
		}
		/// <summary>
		/// Only when the host major version is 14 does quit save tasks and release resources here.
		/// These are the same steps that the shutdown and finalize handlers take.
		/// </summary>
		private void OutlookQuitEventHandler(object sender, System.EventArgs e)
		{
			if (this.HostMajorVersion == 14)
			{
				// As in the shutdown handler, the manager is null if Outlook quits before it exists.
				if (ObroVik.AddIns.ofSimpleNotes.Domain.HostTaskModel.Manager != null) ObroVik.AddIns.ofSimpleNotes.Domain.HostTaskModel.Manager.SaveHostReferencedTasks();
				ResourcesManager.Dispose();
				SimpleNotes.Skin.ReleaseResources();
			}
		}
		/// <summary>
		/// Ctrl+N creates a new task in the focused to-do viewer. Handled is set only in that case,
		/// so the keystroke is left unhandled when no to-do tab has focus.
		/// </summary>
		private void PowerPointKeyDownEventHandler(object sender, ObroVik.MSO.ADXKeyDownEventArgs e)
		{
			if (e.Ctrl && e.VirtualKey == (int)System.Windows.Forms.Keys.N)
			{
				ObroVik.AddIns.ofSimpleNotes.Widgets.ToDoListViewer ToDoViewer = this.GetPowerPointFocusedToDoViewer();
				if (ToDoViewer != null)
				{
					ToDoViewer.CreateNewTask(false);
					e.Handled = true;
				}
			}
		}
		private void PowerPointTaskPanesManagerInitializeEverntHandler(object sender, ObroVik.PP.ADXInitializeEventArgs e)
		{
			this.InitializeAddinData();
		}
		private void WordTaskPanesManagerInitializingEventHandler(object sender, ObroVik.WD.ADXInitializeEventArgs e)
		{
			this.InitializeAddinData();
		}
		/// <summary>
		/// Takes the toggle's Pressed value as the wanted visibility. It applies that value to all
		/// buttons first and then to the panes.
		/// </summary>
		private void RibbonButtonShowClickEventHandler(object sender, ObroVik.MSO.IRibbonControl control, bool pressed)
		{
            SetCommandBarAndRibbonButtonsPressedState(_btnShowRibbon.Pressed);
			this.ShowNotesPane(this._btnShowRibbon.Pressed);
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Stores the wanted state first, because the panes' before-show handlers read it, then shows
		/// or hides every pane instance of this host. The callers set the buttons themselves.
		/// </summary>
		internal void ShowNotesPane(bool show)
		{
			SimpleNotes.RegistryHelper.PaneVisible = show;
			if (this.ExcelApp != null)
			{
				if (this.adxExcelNotesPane.TaskPaneInstance != null) this.adxExcelNotesPane.TaskPaneInstance.Visible = show;
			}
			else if (this.WordApp != null)
			{
				foreach (ObroVik.WD.ADXWordTaskPane wordTaskPane in this._wordTaskPanesManager.Items[0].TaskPaneInstances)
					if (wordTaskPane != null) wordTaskPane.Visible = show;
			}
			else if (this.PowerPointApp != null)
			{
				foreach (ObroVik.PP.ADXPowerPointTaskPane pptTaskPane in this._powerPointTaskPanesManager.Items[0].TaskPaneInstances)
					if (pptTaskPane != null) pptTaskPane.Visible = show;
			}
			else if (this.OutlookApp != null)
			{
				// The Outlook form instance count is read once into i, and each non-null form
				// instance gets the new visibility.
				for (int i = this._outlookFormsManager.Items[0].FormInstanceCount, j = 0; j < i; j++)
					if (this.adxOutlookNotesPane.FormInstances(j) != null) this.adxOutlookNotesPane.FormInstances(j).Visible = show;
			}
		}
		/// <summary>
		/// Forwards one note to every host whose app property is null, meaning each host other than
		/// the running one. For example, from Excel the note goes to Word, PowerPoint and Outlook.
		/// </summary>
		internal void RefreshOneNoteInOtherHosts(Note NoteToRefresh)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (this.ExcelApp == null) Notes.RefreshInExcel(NoteToRefresh);
			if (this.WordApp == null) Notes.RefreshInWord(NoteToRefresh);
			if (this.PowerPointApp == null) Notes.RefreshInPowerPoint(NoteToRefresh);
			if (this.OutlookApp == null) Notes.RefreshInOutlook(NoteToRefresh);
		}
		/// <summary>
		/// Same rule as the single-note version, but each other host reloads all its notes.
		/// </summary>
		internal void RefreshAllNotesInOtherHosts()
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (this.ExcelApp == null) Notes.RefreshAllInExcel();
			if (this.WordApp == null) Notes.RefreshAllInWord();
			if (this.PowerPointApp == null) Notes.RefreshAllInPowerPoint();
			if (this.OutlookApp == null) Notes.RefreshAllInOutlook();
		}
		/// <summary>
		/// Forwards to the ID overload after the same host guard.
		/// </summary>
		internal void RemoveOneNoteInOtherHosts(Note NoteToRemove)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			this.RemoveOneNoteInOtherHosts(NoteToRemove.ID);
		}
		/// <summary>
		/// Removes the note by ID in each host other than the running one, using the same
		/// null-property rule.
		/// </summary>
		internal void RemoveOneNoteInOtherHosts(Int32 NoteToRemoveID)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (this.ExcelApp == null) Notes.RemoveInExcel(NoteToRemoveID);
			if (this.WordApp == null) Notes.RemoveInWord(NoteToRemoveID);
			if (this.PowerPointApp == null) Notes.RemoveInPowerPoint(NoteToRemoveID);
			if (this.OutlookApp == null) Notes.RemoveInOutlook(NoteToRemoveID);
		}
		/// <summary>
		/// Reloads the notes store so that the latest saved state of the note is found. It then
		/// refreshes local panes with HostsRefresh false, so the change does not echo back to the
		/// other hosts. Passing null selects the NotesGroupControl overload, which turns it into
		/// IntPtr.Zero, so no pane is skipped.
		/// </summary>
		public void RefreshOneNote(Int32 NoteID, Object HostsRefresh, Object FromOtherAddin)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			Note NoteToRefresh = null;
			Notes.Load();
			NoteToRefresh = Notes.GetNoteByID(NoteID);
			if (NoteToRefresh != null) RefreshOneNote(NoteToRefresh, false, null);
		}
		/// <summary>
		/// Turns the sending group control into its window handle, or IntPtr.Zero when there is no
		/// sender.
		/// </summary>
		internal void RefreshOneNote(Note NoteToRefresh, Boolean HostsRefresh, NotesGroupControl sender)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (sender != null) RefreshOneNote(NoteToRefresh, HostsRefresh, sender.Handle);
			else RefreshOneNote(NoteToRefresh, HostsRefresh, IntPtr.Zero);
		}
		/// <summary>
		/// Refreshes the running host's panes and skips the pane whose notes control has
		/// SenderHandle; IntPtr.Zero skips none. Excel has one pane instance, Word and PowerPoint
		/// loop over their pane instances, and Outlook loops over form instances. With HostsRefresh
		/// set, the note is then forwarded to the other hosts.
		/// </summary>
		internal void RefreshOneNote(Note NoteToRefresh, Boolean HostsRefresh, IntPtr SenderHandle)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (this.ExcelApp != null)
			{
				if (this.adxExcelNotesPane.TaskPaneInstance != null)
				{
					ExcelNotesPane excelPane = this.adxExcelNotesPane.TaskPaneInstance as ExcelNotesPane;
					if (SenderHandle == IntPtr.Zero || SenderHandle != excelPane.NotesControl.Handle)
						excelPane.RefreshOneNote(NoteToRefresh);
				}
			}
			else if (this.WordApp != null)
			{
				foreach (ObroVik.WD.ADXWordTaskPane wordTaskPane in this._wordTaskPanesManager.Items[0].TaskPaneInstances)
				{
					if (wordTaskPane == null) continue;
					WordNotesPane wordPane = wordTaskPane as WordNotesPane;
					if (SenderHandle == IntPtr.Zero || SenderHandle != wordPane.NotesControl.Handle)
						wordPane.RefreshOneNote(NoteToRefresh);
				}
			}
			else if (this.PowerPointApp != null)
			{
				foreach (ObroVik.PP.ADXPowerPointTaskPane pptTaskPane in this._powerPointTaskPanesManager.Items[0].TaskPaneInstances)
				{
					if (pptTaskPane == null) continue;
					PowerPointNotesPane pptPane = pptTaskPane as PowerPointNotesPane;
					if (SenderHandle == IntPtr.Zero || SenderHandle != pptPane.NotesControl.Handle)
						pptPane.RefreshOneNote(NoteToRefresh);
				}
			}
			else if (this.OutlookApp != null)
			{
				for (int i = this._outlookFormsManager.Items[0].FormInstanceCount, j = 0; j < i; j++)
				{
					if (this.adxOutlookNotesPane.FormInstances(j) == null) continue;
					OlNotesPane olPane = this.adxOutlookNotesPane.FormInstances(j) as OlNotesPane;
					if (SenderHandle == IntPtr.Zero || SenderHandle != olPane.NotesControl.Handle)
						olPane.RefreshOneNote(NoteToRefresh);
				}
			}
			if (HostsRefresh) this.RefreshOneNoteInOtherHosts(NoteToRefresh);
		}
		/// <summary>
		/// Refreshes local panes only, with no sender to skip and no forwarding.
		/// </summary>
		public void RefreshAllNotes(Object HostsRefresh, Object FromOtherAddin)
		{
			RefreshAllNotes(false, null);
		}
		/// <summary>
		/// Works like RefreshOneNote, except that it compares the sending control by reference
		/// instead of by handle, and each pane reloads its whole list.
		/// </summary>
		internal void RefreshAllNotes(Boolean HostsRefresh, NotesGroupControl sender)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (this.ExcelApp != null)
			{
                if (this.adxExcelNotesPane.TaskPaneInstance != null)
                {
                    ExcelNotesPane excelPane = this.adxExcelNotesPane.TaskPaneInstance as ExcelNotesPane;
                    if (sender == null || !ReferenceEquals(sender, excelPane.NotesControl))
                        excelPane.RefreshAllNotes();
                }
			}
			else if (this.WordApp != null)
			{
				foreach (ObroVik.WD.ADXWordTaskPane wordTaskPane in this._wordTaskPanesManager.Items[0].TaskPaneInstances)
				{
					if (wordTaskPane == null) continue;
					WordNotesPane wordPane = wordTaskPane as WordNotesPane;
					if (sender == null || !ReferenceEquals(sender, wordPane.NotesControl))
						wordPane.RefreshAllNotes();
				}
			}
			else if (this.PowerPointApp != null)
			{
				foreach (ObroVik.PP.ADXPowerPointTaskPane pptTaskPane in this._powerPointTaskPanesManager.Items[0].TaskPaneInstances)
				{
					if (pptTaskPane == null) continue;
					PowerPointNotesPane pptPane = pptTaskPane as PowerPointNotesPane;
					if (sender == null || !ReferenceEquals(sender, pptPane.NotesControl))
						pptPane.RefreshAllNotes();
				}
			}
			else if (this.OutlookApp != null)
			{
				for (int i = this._outlookFormsManager.Items[0].FormInstanceCount, j = 0; j < i; j++)
				{
                    if (this.adxOutlookNotesPane.FormInstances(j) == null) continue;
                    OlNotesPane olPane = this.adxOutlookNotesPane.FormInstances(j) as OlNotesPane;
                    if (sender == null || !ReferenceEquals(sender, olPane.NotesControl))
                        olPane.RefreshAllNotes();
				}
			}
			if (HostsRefresh) this.RefreshAllNotesInOtherHosts();
		}
		/// <summary>
		/// Looks the note up in the loaded store and removes it from local panes only; an ID with
		/// no matching note does nothing.
		/// </summary>
		public void RemoveOneNote(Int32 NoteID, Object HostsRefresh, Object FromOtherAddin)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			Note NoteToRemove = null;
			NoteToRemove = Notes.GetNoteByID(NoteID);
			if (NoteToRemove != null) RemoveOneNote(NoteToRemove, false);
		}
		/// <summary>
		/// Forwards to the ID overload, which does the work.
		/// </summary>
		internal void RemoveOneNote(Note NoteToRemove, Boolean HostsRefresh)
		{
			RemoveOneNote(NoteToRemove.ID, HostsRefresh);
		}
		/// <summary>
		/// Removes the note from every pane of the running host, including the pane that sent the
		/// change, and then, with HostsRefresh set, from the other hosts.
		/// </summary>
		internal void RemoveOneNote(Int32 NoteToRemoveID, Boolean HostsRefresh)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (this.ExcelApp != null)
			{
				if (this.adxExcelNotesPane.TaskPaneInstance != null)
					(this.adxExcelNotesPane.TaskPaneInstance as ExcelNotesPane).RemoveOneNote(NoteToRemoveID);
			}
			else if (this.WordApp != null)
			{
				foreach (ObroVik.WD.ADXWordTaskPane wordTaskPane in this._wordTaskPanesManager.Items[0].TaskPaneInstances)
				{
					if (wordTaskPane != null) (wordTaskPane as WordNotesPane).RemoveOneNote(NoteToRemoveID);
				}
			}
			else if (this.PowerPointApp != null)
			{
				foreach (ObroVik.PP.ADXPowerPointTaskPane pptTaskPane in this._powerPointTaskPanesManager.Items[0].TaskPaneInstances)
				{
					if (pptTaskPane != null) (pptTaskPane as PowerPointNotesPane).RemoveOneNote(NoteToRemoveID);
				}
			}
			else if (this.OutlookApp != null)
			{
				for (int i = this._outlookFormsManager.Items[0].FormInstanceCount, j = 0; j < i; j++)
				{
					if (this.adxOutlookNotesPane.FormInstances(j) != null)
						(this.adxOutlookNotesPane.FormInstances(j) as OlNotesPane).RemoveOneNote(NoteToRemoveID);
				}
			}

			if (HostsRefresh) this.RemoveOneNoteInOtherHosts(NoteToRemoveID);
		}
		/// <summary>
		/// Runs while the registry FirstStart flag is set: it shows the About form and the
		/// first-start page of help.chm from the application directory. It then clears the flag, so
		/// later starts skip both.
		/// </summary>
		private void ShowHelpAbout(DevExpress.XtraBars.BarItemVisibility Support)
		{
			if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;
			if (SimpleNotes.RegistryHelper.FirstStart)
			{
				Utils.ShowAboutForm(Support);
				ObroVik.AddIns.Common.XL.adxHtmlHelp.ShowHelp(System.IO.Path.Combine(ObroVik.AddIns.Common.XL.adxUtils.GetAppDirectory(), System.IO.Path.GetFileName("help.chm")), "/first-start.html");
				SimpleNotes.RegistryHelper.FirstStart = false;
			}
		}
		#endregion

		private void adxOlFormsManager_OnError(object sender, ObroVik.OL.ErrorEventArgs args)
		{
            if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;

            if (args.Exception != null)
            {
                if (args.Exception.Source == "ObroVik.OL.2005" && args.Exception.TargetSite.Name == "HideCTP") args.Handled = true;
            }
        }

        /// <summary>
        /// Handles two note messages, where LParam carries the note ID and WParam the sender's
        /// window handle. The refresh message skips the sender's pane locally, forwards the note to
        /// the other hosts, then calls the Excel-window refresh. The remove message removes the
        /// note everywhere, Excel windows included.
        /// </summary>
        private void AddinModule_OnSendMessage(object sender, ObroVik.MSO.ADXSendMessageEventArgs e)
        {
            if (this.OutlookApp == null && this.WordApp == null && this.ExcelApp == null && this.PowerPointApp == null) return;

            if (e.Message == WinAPI.REFRESHONENOTE)
            {
                // For example, an LParam of 42 refreshes note 42. If no note has that ID, null is
                // passed on.
                Note NoteToRefresh = Notes.GetNoteByID(e.LParam.ToInt32());
                CurrentInstance.RefreshOneNote(NoteToRefresh, true, e.WParam);
                WinAPI.RefreshOneNoteExcelWindows(NoteToRefresh);
            }
            if (e.Message == WinAPI.REMOVEONENOTE)
            {
                // Removal goes by ID, so no lookup is needed, and HostsRefresh true also clears
                // the note in the other hosts.
                CurrentInstance.RemoveOneNote(e.LParam.ToInt32(), true);
                WinAPI.RemoveOneNoteExcelWindows(e.LParam.ToInt32());
            }
        }
    }
}
