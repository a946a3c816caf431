/*
 * Shows a fixed-size window whose left-hand navigation buttons switch between a welcome panel, a
 * scan panel and two embedded browser panels. A scan disables the controls, rebuilds the result
 * tree and calls controller.UpdateModel on a BackgroundWorker. Model events come back through
 * OnModelChange, are passed to ReportProgress and handled on the UI thread in
 * wkrUpdateData_ProgressChanged, which fills tree nodes, steps the progress bar and sets the
 * report label. ChangeLanguage reapplies all text and rebuilds the tree, so it also clears any
 * shown results. The btnFixEnabled flag carries the event outcome to RunWorkerCompleted, which
 * decides whether the fix button turns on.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using NLog;
using MVC;
using BelriTix.DataModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace BelriTix
{
	public class DefaultView : Form, IView
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private BackgroundWorker wkrUpdateData;
		private Button btnScanPage;
		private ImageList imgsNavigation;
		private Button btnBasePage;
		private Button btnAdvancedPage;
		private Button btnWelcomeScan;
		private ImageList imgsScan;
		private Panel pnlWelcome;
		private Panel pnlScan;
		private Button btnScan;
		private ProgressBar barProgress;
		private TreeView treeResult;
		private ImageList imgsTree;
		private Button btnFix;
		private GroupBox boxRaport;
		private GroupBox boxScan;
		private Label lblRaport;
		private TableLayoutPanel pnlRaport;
		private ComboBox boxLanguage;
		private Panel pnlBasic;
		private WebBrowser browserBasic;
		private Panel pnlAdv;
		private WebBrowser browserAdv;
		private ToolTip toolTip;
		private IContainer components;
		private Panel pnlWelcomeText;
		
		/// <summary>
		/// Used only from wkrUpdateData_DoWork, so the controller's UpdateModel runs on the worker
		/// thread, not the UI thread.
		/// </summary>
		private IController controller;
		private String lang;
		private ValueType offset;
		private LanguageManager lm;
		private Dictionary<String, Object> guiCtrls;

		#region constructor
		/// <summary>
		/// Order matters: lm must exist before InitCustom, because InitCustom calls ChangeLanguage,
		/// which reads every text from it.
		/// </summary>
		public DefaultView(IController _controller)
		{
			try {
				controller = _controller;
				lm = new LanguageManager();
				InitializeComponent();
				InitCustom();
			} catch {
				// Releases whatever InitializeComponent managed to create before the failure, then
				// rethrows so the caller still sees the original exception.
				base.Dispose(true);
				throw;
			}
		}
		#endregion
		
		#region dispose
		void DoDispose()
		{
			if(components != null) {
				components.Dispose();
			}
		}
		#endregion
		
		#region override
		/// <summary>
		/// The finally block makes base.Dispose run even if disposing the components container
		/// throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				try {
					DoDispose();
				} finally {
					base.Dispose(true);
				}
			} else
				base.Dispose(false);
		}
		#endregion
		
		#region custom IView implementation
		/// <summary>
		/// May be called from the worker thread while UpdateModel runs, so it does not touch
		/// controls itself.
		/// </summary>
		public virtual void OnModelChange(ModelEvent evt)
		{
			// ReportProgress hands the event to wkrUpdateData_ProgressChanged on the UI thread;
			// this relies on WorkerReportsProgress being set true in InitializeComponent.
			wkrUpdateData.ReportProgress(0, evt);
		}
		#endregion

		#region custom methods
		/// <summary>
		/// Initialize other stuff.
		/// </summary>
		private void InitCustom()
		{
			logger.Info("Initializing custom stuff");
			
			// These positions replace the designer locations of the four panels.
			Point p = new Point(105, 0);
			Point padding = new Point(4, 4);
			pnlWelcome.Location = p;
			pnlScan.Location = p;
			// Offset shifts p from (105,0) to (109,4), so the browser panels sit 4 pixels right of
			// and below the other two.
			p.Offset(padding);
			pnlBasic.Location = p;
			pnlAdv.Location = p;
			
			String language = LanguageManager.InitLanguage();
			// The language is applied before the combo box is filled; ChangeLanguage does not read
			// boxLanguage.
			ChangeLanguage(language);
			
			ICollection langList = LanguageManager.GetAvaible();
			IEnumerator iter = langList.GetEnumerator();
			while (iter.MoveNext()) {
				String newLang = (String) iter.Current;
				boxLanguage.Items.Add(newLang);
			}
			
			// SelectionChangeCommitted fires only on a user-committed choice, so this assignment
			// does not run ChangeLanguage a second time.
			boxLanguage.SelectedItem = language;
		}
		
		/// <summary>
		/// IndexOfKey returns -1 for an unknown key, and the indexer then throws, so every key
		/// built by callers must match a SetKeyName entry.
		/// </summary>
		private Image GetImage(ImageList list, String name)
		{
			int index = list.Images.IndexOfKey(name);
			Image theImage = list.Images[index];
			return theImage;
		}

		/// <summary>
		/// Shows exactly the panel passed in and hides the other three; passing any other panel
		/// hides all four.
		/// </summary>
		private void SetPanelVisible(Panel pnl)
		{
			pnlWelcome.Visible = (pnl == pnlWelcome);
			pnlScan.Visible = (pnl == pnlScan);
			pnlBasic.Visible = (pnl == pnlBasic);
			pnlAdv.Visible = (pnl == pnlAdv);
		}

		/// <summary>
		/// The image key is built from its parts: "button_a" with "hover" gives
		/// "button_a_hover.jpg", which is index 1 of imgsNavigation.
		/// </summary>
		private void SetButtonState(Object sender, String btnName, String state)
		{
			Button btn = (Button)sender;
			btn.Image = GetImage(imgsNavigation, btnName+"_"+state+".jpg");
			
			// Only the normal image gets dark gray text; active and hover images get white.
			if (state == NORMAL) {
				btn.ForeColor = Color.FromArgb(64, 64, 64);
			} else {
				btn.ForeColor = Color.White;
			}
		}
		
		/// <summary>
		/// Stays null until the first navigation click, so until then SetButtonStateLeave paints
		/// all three buttons normal.
		/// </summary>
		private Button btnActive;
		/// <summary>
		/// These prefixes and state suffixes are joined into image keys and must match the names
		/// set on imgsNavigation.
		/// </summary>
		const String SCAN_NAVI_BTN = "button_a";
		const String BASE_NAVI_BTN = "button_b";
		const String ADV_NAVI_BTN = "button_c";
		const String HOVER = "hover";
		const String ACTIVE = "aktywny";
		const String NORMAL = "normalny";
		const String PRESSED = "wcisniety";
		
		/// <summary>
		/// Set btn states to default and show selected panel with active state.
		/// </summary>
		/// <param name="btnName"></param>
		/// <param name="pnl"></param>
		private void SetButtonStateClick(Object sender, String btnName, Panel pnl)
		{
			SetButtonState(sender, btnName, ACTIVE);
			// btnActive must be updated before SetButtonStateLeave, which repaints all three
			// buttons from it.
			btnActive = (Button)sender;
			SetButtonStateLeave();
			// A null panel changes only the button images and leaves the shown panel as it was.
			if (pnl != null) {
				SetPanelVisible(pnl);
			}
		}
		
		/// <summary>
		/// Runs on every mouse leave, undoing the hover image: the active button keeps its active
		/// image and the others go back to normal.
		/// </summary>
		private void SetButtonStateLeave()
		{
			if (btnActive != btnAdvancedPage) {
				SetButtonState(btnAdvancedPage, ADV_NAVI_BTN, NORMAL);
			} else {
				SetButtonState(btnAdvancedPage, ADV_NAVI_BTN, ACTIVE);
			}
			if (btnActive != btnBasePage) {
				SetButtonState(btnBasePage, BASE_NAVI_BTN, NORMAL);
			} else {
				SetButtonState(btnBasePage, BASE_NAVI_BTN, ACTIVE);
			}
			if (btnActive != btnScanPage) {
				SetButtonState(btnScanPage, SCAN_NAVI_BTN, NORMAL);
			} else {
				SetButtonState(btnScanPage, SCAN_NAVI_BTN, ACTIVE);
			}		
		}

		/// <summary>
		/// Cleared when a scan starts, set by each NEW_COUNT_EVENT, cleared again by
		/// NO_SERVERS_EVENT or any unhandled event key; the last of these wins when the scan
		/// completes.
		/// </summary>
		bool btnFixEnabled;
		/// <summary>
		/// Changes language. Update text and set it for widgets.
		/// </summary>
		/// <param name="langName">language file</param>
		private void ChangeLanguage(String langName) {
			logger.Debug("Zmieniam jezyk na " + langName);
			
			// Navigation
			lm.SetLangFileName(langName);
			Text = lm.GetNavigation("title");
			btnScanPage.Text = lm.GetNavigation("scan");
			btnBasePage.Text = lm.GetNavigation("base");
			btnAdvancedPage.Text = lm.GetNavigation("advanced");
			btnWelcomeScan.Text = lm.GetWelcomePage("scan button");
			
			// Scan Page
			btnScan.Text = lm.GetScanPage("scan button");
			btnFix.Text = lm.GetScanPage("fix button");
			boxScan.Text = lm.GetScanPage("scan box");
			boxRaport.Text = lm.GetScanPage("raport box");
			SetRaportLabel(lm.GetScannerReport("no scanned yet"), false);
			// Changing language discards the previous report, so the fix button is turned off
			// until a new scan.
			btnFix.Enabled = false;
			
			// Basic Protection
			browserBasic.Url = new Uri(lm.GetBasicProtection("website"));
			
			// Advanced Protection
			browserAdv.Url = new Uri(lm.GetAdvancedProtection("website"));
			
			// Rebuilding the tree drops the text and icons a finished scan wrote into the nodes.
			UpdateTree();
		}
		
		/// <summary>
		/// The tree built here is replaced by UpdateTree during construction, and the panel
		/// locations are overwritten by InitCustom.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DefaultView));
			TreeNode nodeOnline = new TreeNode("Podłączenie do Interne");
			TreeNode nodeNewest = new TreeNode("Najnowsza wersja BelriTix");
			TreeNode nodeLoginName = new TreeNode("Nazwa logowania: ");
			TreeNode nodeOSName = new TreeNode("Używasz systemu: ");
			TreeNode nodeMachineName = new TreeNode("Nazwa Twojego komputera: ");
			TreeNode nodeOSPrivacy = new TreeNode("Prywatność ", new TreeNode[] {
				nodeLoginName,
				nodeOSName,
				nodeMachineName});
			TreeNode nodeIp = new TreeNode("Twój adres IP to: ");
			TreeNode nodeCity = new TreeNode("Lokalizacja Twojego IP: ");
			TreeNode nodeCoords = new TreeNode("Wspórzedne w google-maps: ");
			TreeNode nodeIsp = new TreeNode("Twój dostawca Internetu: ");
			TreeNode nodeConnections = new TreeNode("Niebiezpieczne połączenia z Internetem: ");
			TreeNode nodeConnectionPrivacy = new TreeNode("ołączenia", new TreeNode[] {
				nodeIp,
				nodeCity,
				nodeCoords,
				nodeIsp,
				nodeConnections});
			TreeNode nodeGG = new TreeNode("Twój numer GG to:");
			TreeNode nodeICQ = new TreeNode("Twój numer ICQ to:");
			TreeNode nodeAIM = new TreeNode("Twój numer AIM to:");
			TreeNode nodeTorrent = new TreeNode("Oprogramowanie do ściagnia filmów:");
			TreeNode nodeHistoryPrivacy = new TreeNode("Prywatność historii połączenia", new TreeNode[] {
				nodeGG,
				nodeICQ,
				nodeAIM,
				nodeTorrent});
			TreeNode nodePorts = new TreeNode("Zagrożenie ataku z sieci");
			TreeNode nodeVirus = new TreeNode("Zagrozenie wirusow");
			TreeNode nodeSpy = new TreeNode("szpiegujace");
			TreeNode nodeHideIp = new TreeNode("Ukrywanie prawdziwego adresu IP użytkownika ");
			TreeNode nodeHideOS = new TreeNode("Ukrywanie wersji systemu operacyjnego i przeglądarki www");
			TreeNode nodeVpn = new TreeNode("Granie z przyjaciółmi w szyfrowanej wirtualnej sieci lokalnej    do 10 połączeń");
			TreeNode nodeDownload = new TreeNode("Szyfrowanie i zabezpieczanie ściągań w sieci Privacy Protector");
			TreeNode nodeRestrictedIp = new TreeNode("Dostęp do serwisów ograniczonych do określonych adresów IP");
			TreeNode nodeMaxBandwidth = new TreeNode("Maksymalna przepustowość sieci szyfrowanej  do 10 MB/s");
			TreeNode nodeWorkGroups = new TreeNode("Wirtualne grupy robocze, wymiana plików i czat");
			TreeNode nodeTorrentTransfer = new TreeNode("Zabezpieczenia transmisji plików z sieci torrent");
			TreeNode nodePrivateFiles = new TreeNode("Ukrywanie i szyfrowanie dostępu do prywatnych filmów i muzyki");
			TreeNode nodeLastfm = new TreeNode("Darmowy dostęp do serwisu Last.fm");
			TreeNode nodeMegavideo = new TreeNode("Darmowy dostęp do serwisu MEGAVIDEO");
			TreeNode nodeAnonymousTorrent = new TreeNode("Anonimowe korzystanie z serwisów Torrent oraz RapidShare");
			TreeNode nodeBrowserHistory = new TreeNode("Kasowanie historii przeglądarek internetowych");
			TreeNode nodeForumIp = new TreeNode("Pisanie na forach pod różnymi IP");
			TreeNode nodeIpChangeTime = new TreeNode("Możliwość ustawienia czasu zmiany IP");
			TreeNode nodeFeatures = new TreeNode("Funkcjonalności programu BelriTix", new TreeNode[] {
				nodeHideIp,
				nodeHideOS,
				nodeVpn,
				nodeDownload,
				nodeRestrictedIp,
				nodeMaxBandwidth,
				nodeWorkGroups,
				nodeTorrentTransfer,
				nodePrivateFiles,
				nodeLastfm,
				nodeMegavideo,
				nodeAnonymousTorrent,
				nodeBrowserHistory,
				nodeForumIp,
				nodeIpChangeTime});
			wkrUpdateData = new BackgroundWorker();
			btnScanPage = new Button();
			imgsNavigation = new ImageList(components);
			btnBasePage = new Button();
			btnAdvancedPage = new Button();
			btnWelcomeScan = new Button();
			imgsScan = new ImageList(components);
			pnlWelcome = new Panel();
			pnlWelcomeText = new Panel();
			pnlScan = new Panel();
			boxRaport = new GroupBox();
			pnlRaport = new TableLayoutPanel();
			lblRaport = new Label();
			btnFix = new Button();
			boxScan = new GroupBox();
			treeResult = new TreeView();
			imgsTree = new ImageList(components);
			btnScan = new Button();
			barProgress = new ProgressBar();
			boxLanguage = new ComboBox();
			pnlBasic = new Panel();
			browserBasic = new WebBrowser();
			pnlAdv = new Panel();
			browserAdv = new WebBrowser();
			toolTip = new ToolTip(components);
			pnlWelcome.SuspendLayout();
			pnlScan.SuspendLayout();
			boxRaport.SuspendLayout();
			pnlRaport.SuspendLayout();
			boxScan.SuspendLayout();
			pnlBasic.SuspendLayout();
			pnlAdv.SuspendLayout();
			SuspendLayout();
			// 
			// wkrUpdateData
			// 
			wkrUpdateData.WorkerReportsProgress = true;
			wkrUpdateData.DoWork += new DoWorkEventHandler(wkrUpdateData_DoWork);
			wkrUpdateData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wkrUpdateData_RunWorkerCompleted);
			wkrUpdateData.ProgressChanged += new ProgressChangedEventHandler(wkrUpdateData_ProgressChanged);
			// 
			// btnScanPage
			// 
			btnScanPage.BackColor = Color.Silver;
			btnScanPage.Cursor = Cursors.Hand;
			btnScanPage.FlatAppearance.BorderSize = 0;
			btnScanPage.FlatAppearance.MouseDownBackColor = Color.Green;
			btnScanPage.FlatAppearance.MouseOverBackColor = Color.Green;
			btnScanPage.FlatStyle = FlatStyle.Flat;
			btnScanPage.Font = new Font("Microsoft Tai Le", 8.25F, FontStyle.Bold);
			btnScanPage.ForeColor = Color.FromArgb(64, 64, 64);
			btnScanPage.ImageKey = "button_a_normalny.jpg";
			btnScanPage.ImageList = imgsNavigation;
			btnScanPage.ImeMode = ImeMode.NoControl;
			btnScanPage.Location = new Point(0, 0);
			btnScanPage.Name = "btnScanPage";
			btnScanPage.Padding = new Padding(0, 10, 0, 10);
			btnScanPage.Size = new Size(104, 127);
			btnScanPage.TabIndex = 4;
			btnScanPage.Text = "Skanuj prywatnosc";
			btnScanPage.TextAlign = ContentAlignment.BottomCenter;
			btnScanPage.UseVisualStyleBackColor = false;
			btnScanPage.MouseLeave += new EventHandler(btnScanPage_MouseLeave);
			btnScanPage.Click += new EventHandler(btnScanPage_Click);
			btnScanPage.MouseEnter += new EventHandler(btnScanPage_MouseHover);
			// 
			// imgsNavigation
			// 
			imgsNavigation.ImageStream = (ImageListStreamer)resources.GetObject("imgsNavigation.ImageStream");
			imgsNavigation.TransparentColor = Color.Transparent;
			imgsNavigation.Images.SetKeyName(0, "button_a_aktywny.jpg");
			imgsNavigation.Images.SetKeyName(1, "button_a_hover.jpg");
			imgsNavigation.Images.SetKeyName(2, "button_a_normalny.jpg");
			imgsNavigation.Images.SetKeyName(3, "button_a_wcisniety.jpg");
			imgsNavigation.Images.SetKeyName(4, "button_b_aktywny.jpg");
			imgsNavigation.Images.SetKeyName(5, "button_b_hover.jpg");
			imgsNavigation.Images.SetKeyName(6, "button_b_normalny.jpg");
			imgsNavigation.Images.SetKeyName(7, "button_b_wcisniety.jpg");
			imgsNavigation.Images.SetKeyName(8, "button_c_aktywny.jpg");
			imgsNavigation.Images.SetKeyName(9, "button_c_hover.jpg");
			imgsNavigation.Images.SetKeyName(10, "button_c_normalny.jpg");
			imgsNavigation.Images.SetKeyName(11, "button_c_wcisniety.jpg");
			// 
			// btnBasePage
			// 
			btnBasePage.BackColor = Color.Silver;
			btnBasePage.Cursor = Cursors.Hand;
			btnBasePage.FlatAppearance.BorderSize = 0;
			btnBasePage.FlatAppearance.MouseDownBackColor = Color.Green;
			btnBasePage.FlatAppearance.MouseOverBackColor = Color.Green;
			btnBasePage.FlatStyle = FlatStyle.Flat;
			btnBasePage.Font = new Font("Microsoft Tai Le", 8.25F, FontStyle.Bold);
			btnBasePage.ForeColor = Color.FromArgb(64, 64, 64);
			btnBasePage.ImageKey = "button_b_normalny.jpg";
			btnBasePage.ImageList = imgsNavigation;
			btnBasePage.ImeMode = ImeMode.NoControl;
			btnBasePage.Location = new Point(0, 126);
			btnBasePage.Name = "btnBasePage";
			btnBasePage.Padding = new Padding(0, 10, 0, 10);
			btnBasePage.Size = new Size(104, 127);
			btnBasePage.TabIndex = 5;
			btnBasePage.Text = "Podstawa";
			btnBasePage.TextAlign = ContentAlignment.BottomCenter;
			btnBasePage.UseVisualStyleBackColor = false;
			btnBasePage.MouseLeave += new EventHandler(btnBasePage_MouseLeave);
			btnBasePage.Click += new EventHandler(btnBasePage_Click);
			btnBasePage.MouseEnter += new EventHandler(btnBasePage_MouseHover);
			// 
			// btnAdvancedPage
			// 
			btnAdvancedPage.BackColor = Color.Silver;
			btnAdvancedPage.Cursor = Cursors.Hand;
			btnAdvancedPage.FlatAppearance.BorderSize = 0;
			btnAdvancedPage.FlatAppearance.MouseDownBackColor = Color.Green;
			btnAdvancedPage.FlatAppearance.MouseOverBackColor = Color.Green;
			btnAdvancedPage.FlatStyle = FlatStyle.Flat;
			btnAdvancedPage.Font = new Font("Microsoft Tai Le", 8.25F, FontStyle.Bold);
			btnAdvancedPage.ForeColor = Color.FromArgb(64, 64, 64);
			btnAdvancedPage.ImageKey = "button_c_normalny.jpg";
			btnAdvancedPage.ImageList = imgsNavigation;
			btnAdvancedPage.ImeMode = ImeMode.NoControl;
			btnAdvancedPage.Location = new Point(0, 252);
			btnAdvancedPage.Name = "btnAdvancedPage";
			btnAdvancedPage.Padding = new Padding(0, 10, 0, 10);
			btnAdvancedPage.Size = new Size(104, 127);
			btnAdvancedPage.TabIndex = 6;
			btnAdvancedPage.Text = "Zaawansowana";
			btnAdvancedPage.TextAlign = ContentAlignment.BottomCenter;
			btnAdvancedPage.UseVisualStyleBackColor = false;
			btnAdvancedPage.MouseLeave += new EventHandler(btnAdvancedPage_MouseLeave);
			btnAdvancedPage.Click += new EventHandler(btnAdvancedPage_Click);
			btnAdvancedPage.MouseEnter += new EventHandler(btnAdvancedPage_MouseHover);
			// 
			// btnWelcomeScan
			// 
			btnWelcomeScan.BackColor = Color.FromArgb(0, 64, 0);
			btnWelcomeScan.BackgroundImage = (Image)resources.GetObject("btnWelcomeScan.BackgroundImage");
			btnWelcomeScan.Cursor = Cursors.Hand;
			btnWelcomeScan.FlatAppearance.BorderColor = Color.FromArgb(0, 64, 0);
			btnWelcomeScan.FlatAppearance.BorderSize = 0;
			btnWelcomeScan.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 64, 0);
			btnWelcomeScan.FlatAppearance.MouseOverBackColor = Color.FromArgb(0, 64, 0);
			btnWelcomeScan.FlatStyle = FlatStyle.Flat;
			btnWelcomeScan.Font = new Font("Microsoft Tai Le", 14F, FontStyle.Bold);
			btnWelcomeScan.ForeColor = Color.White;
			btnWelcomeScan.ImageKey = "button_main_normalny.png";
			btnWelcomeScan.ImageList = imgsScan;
			btnWelcomeScan.ImeMode = ImeMode.NoControl;
			btnWelcomeScan.Location = new Point(28, 207);
			btnWelcomeScan.Name = "btnWelcomeScan";
			btnWelcomeScan.Size = new Size(257, 49);
			btnWelcomeScan.TabIndex = 8;
			btnWelcomeScan.TabStop = false;
			btnWelcomeScan.Text = "Skanuj komp.";
			btnWelcomeScan.UseVisualStyleBackColor = false;
			btnWelcomeScan.MouseLeave += new EventHandler(btnWelcomeScan_MouseLeave);
			btnWelcomeScan.Click += new EventHandler(btnWelcomeScan_Click);
			btnWelcomeScan.MouseEnter += new EventHandler(btnWelcomeScan_MouseEnter);
			// 
			// imgsScan
			// 
			imgsScan.ImageStream = (ImageListStreamer)resources.GetObject("imgsScan.ImageStream");
			imgsScan.TransparentColor = Color.Transparent;
			imgsScan.Images.SetKeyName(0, "button_main_hover.png");
			imgsScan.Images.SetKeyName(1, "button_main_normalny.png");
			// 
			// pnlWelcome
			// 
			pnlWelcome.BackColor = Color.Transparent;
			pnlWelcome.BackgroundImage = (Image)resources.GetObject("pnlWelcome.BackgroundImage");
			pnlWelcome.Controls.Add(pnlWelcomeText);
			pnlWelcome.Controls.Add(btnWelcomeScan);
			pnlWelcome.Location = new Point(107, 0);
			pnlWelcome.Name = "pnlWelcome";
			pnlWelcome.Size = new Size(516, 458);
			pnlWelcome.TabIndex = 9;
			// 
			// pnlWelcomeText
			// 
			pnlWelcomeText.Location = new Point(28, 27);
			pnlWelcomeText.Name = "pnlWelcomeText";
			pnlWelcomeText.Size = new Size(473, 165);
			pnlWelcomeText.TabIndex = 9;
			pnlWelcomeText.Paint += new PaintEventHandler(pnlWelcomeText_Paint);
			// 
			// pnlScan
			// 
			pnlScan.BackColor = Color.Transparent;
			pnlScan.BackgroundImage = (Image)resources.GetObject("pnlScan.BackgroundImage");
			pnlScan.Controls.Add(boxRaport);
			pnlScan.Controls.Add(boxScan);
			pnlScan.Location = new Point(110, 0);
			pnlScan.Name = "pnlScan";
			pnlScan.Size = new Size(516, 434);
			pnlScan.TabIndex = 12;
			// 
			// boxRaport
			// 
			boxRaport.Controls.Add(pnlRaport);
			boxRaport.Controls.Add(btnFix);
			boxRaport.Location = new Point(17, 309);
			boxRaport.Name = "boxRaport";
			boxRaport.Size = new Size(487, 85);
			boxRaport.TabIndex = 6;
			boxRaport.TabStop = false;
			boxRaport.Text = "Raport skanowania";
			// 
			// pnlRaport
			// 
			pnlRaport.ColumnCount = 1;
			pnlRaport.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			pnlRaport.Controls.Add(lblRaport, 0, 0);
			pnlRaport.Location = new Point(18, 20);
			pnlRaport.Name = "pnlRaport";
			pnlRaport.RowCount = 1;
			pnlRaport.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			pnlRaport.Size = new Size(352, 56);
			pnlRaport.TabIndex = 6;
			// 
			// lblRaport
			// 
			lblRaport.AutoSize = true;
			lblRaport.Dock = DockStyle.Fill;
			lblRaport.Font = new Font("Microsoft Sans Serif", 10F);
			lblRaport.ForeColor = Color.Black;
			lblRaport.Location = new Point(3, 0);
			lblRaport.Name = "lblRaport";
			lblRaport.Size = new Size(346, 56);
			lblRaport.TabIndex = 5;
			lblRaport.Text = "Tresc raportu";
			lblRaport.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// btnFix
			// 
			btnFix.Enabled = false;
			btnFix.ImageAlign = ContentAlignment.BottomCenter;
			btnFix.ImeMode = ImeMode.NoControl;
			btnFix.Location = new Point(376, 37);
			btnFix.Name = "btnFix";
			btnFix.Size = new Size(95, 23);
			btnFix.TabIndex = 4;
			btnFix.Text = "Napraw";
			btnFix.UseVisualStyleBackColor = true;
			btnFix.Click += new EventHandler(btnFix_Click);
			// 
			// boxScan
			// 
			boxScan.Controls.Add(treeResult);
			boxScan.Controls.Add(btnScan);
			boxScan.Controls.Add(barProgress);
			boxScan.Location = new Point(17, 10);
			boxScan.Name = "boxScan";
			boxScan.Size = new Size(487, 291);
			boxScan.TabIndex = 5;
			boxScan.TabStop = false;
			boxScan.Text = "Skanuj system w poszukiwaniu zagrożeń";
			// 
			// treeResult
			// 
			treeResult.Font = new Font("Microsoft Sans Serif", 10F);
			treeResult.FullRowSelect = true;
			treeResult.HotTracking = true;
			treeResult.ImageIndex = 1;
			treeResult.ImageList = imgsTree;
			treeResult.Indent = 20;
			treeResult.ItemHeight = 20;
			treeResult.Location = new Point(18, 71);
			treeResult.Name = "treeResult";
			nodeOnline.Name = "IsOnline";
			nodeOnline.Text = "Podłączenie do Interne";
			nodeNewest.ForeColor = Color.Gray;
			nodeNewest.Name = "NewestCyteno";
			nodeNewest.Text = "Najnowsza wersja BelriTix";
			nodeLoginName.Name = "LoginName";
			nodeLoginName.Text = "Nazwa logowania: ";
			nodeOSName.Name = "OSName";
			nodeOSName.Text = "Używasz systemu: ";
			nodeMachineName.Name = "MachineName";
			nodeMachineName.Text = "Nazwa Twojego komputera: ";
			nodeOSPrivacy.Checked = true;
			nodeOSPrivacy.Name = "OSPrivacy";
			nodeOSPrivacy.Text = "Prywatność ";
			nodeIp.Name = "ip";
			nodeIp.Text = "Twój adres IP to: ";
			nodeCity.Name = "city";
			nodeCity.Text = "Lokalizacja Twojego IP: ";
			nodeCoords.Name = "koords-lat";
			nodeCoords.Text = "Wspórzedne w google-maps: ";
			nodeIsp.Name = "isp";
			nodeIsp.Text = "Twój dostawca Internetu: ";
			nodeConnections.Name = "Connections";
			nodeConnections.Text = "Niebiezpieczne połączenia z Internetem: ";
			nodeConnectionPrivacy.Name = "ConnectionPrivacy";
			nodeConnectionPrivacy.Text = "ołączenia";
			nodeGG.Name = "GGNumber";
			nodeGG.Text = "Twój numer GG to:";
			nodeICQ.Name = "GGNumber";
			nodeICQ.Text = "Twój numer ICQ to:";
			nodeAIM.Name = "AIMProfile";
			nodeAIM.Text = "Twój numer AIM to:";
			nodeTorrent.Name = "Torrent";
			nodeTorrent.Text = "Oprogramowanie do ściagnia filmów:";
			nodeHistoryPrivacy.Checked = true;
			nodeHistoryPrivacy.Name = "HistoryPrivacy";
			nodeHistoryPrivacy.Text = "Prywatność historii połączenia";
			nodePorts.Name = "ports";
			nodePorts.Text = "Zagrożenie ataku z sieci";
			nodeVirus.ImageKey = "(default)";
			nodeVirus.Name = "tor";
			nodeVirus.Text = "Zagrozenie wirusow";
			nodeSpy.Name = "spy";
			nodeSpy.Text = "szpiegujace";
			nodeHideIp.ForeColor = Color.Gray;
			nodeHideIp.Name = "Node21";
			nodeHideIp.Text = "Ukrywanie prawdziwego adresu IP użytkownika ";
			nodeHideOS.ForeColor = Color.Gray;
			nodeHideOS.Name = "Node22";
			nodeHideOS.Text = "Ukrywanie wersji systemu operacyjnego i przeglądarki www";
			nodeVpn.ForeColor = Color.Gray;
			nodeVpn.Name = "Node24";
			nodeVpn.Text = "Granie z przyjaciółmi w szyfrowanej wirtualnej sieci lokalnej    do 10 połączeń";
			nodeDownload.ForeColor = Color.Gray;
			nodeDownload.Name = "Node23";
			nodeDownload.Text = "Szyfrowanie i zabezpieczanie ściągań w sieci Privacy Protector";
			nodeRestrictedIp.ForeColor = Color.Gray;
			nodeRestrictedIp.Name = "Node26";
			nodeRestrictedIp.Text = "Dostęp do serwisów ograniczonych do określonych adresów IP";
			nodeMaxBandwidth.ForeColor = Color.Gray;
			nodeMaxBandwidth.Name = "Node25";
			nodeMaxBandwidth.Text = "Maksymalna przepustowość sieci szyfrowanej  do 10 MB/s";
			nodeWorkGroups.ForeColor = Color.Gray;
			nodeWorkGroups.Name = "Node27";
			nodeWorkGroups.Text = "Wirtualne grupy robocze, wymiana plików i czat";
			nodeTorrentTransfer.ForeColor = Color.Gray;
			nodeTorrentTransfer.Name = "Node29";
			nodeTorrentTransfer.Text = "Zabezpieczenia transmisji plików z sieci torrent";
			nodePrivateFiles.ForeColor = Color.Gray;
			nodePrivateFiles.Name = "Node28";
			nodePrivateFiles.Text = "Ukrywanie i szyfrowanie dostępu do prywatnych filmów i muzyki";
			nodeLastfm.ForeColor = Color.Gray;
			nodeLastfm.Name = "Node3";
			nodeLastfm.Text = "Darmowy dostęp do serwisu Last.fm";
			nodeMegavideo.ForeColor = Color.Gray;
			nodeMegavideo.Name = "Node4";
			nodeMegavideo.Text = "Darmowy dostęp do serwisu MEGAVIDEO";
			nodeAnonymousTorrent.ForeColor = Color.Gray;
			nodeAnonymousTorrent.Name = "Node5";
			nodeAnonymousTorrent.Text = "Anonimowe korzystanie z serwisów Torrent oraz RapidShare";
			nodeBrowserHistory.ForeColor = Color.Gray;
			nodeBrowserHistory.Name = "Node6";
			nodeBrowserHistory.Text = "Kasowanie historii przeglądarek internetowych";
			nodeForumIp.ForeColor = Color.Gray;
			nodeForumIp.Name = "Node7";
			nodeForumIp.Text = "Pisanie na forach pod różnymi IP";
			nodeIpChangeTime.ForeColor = Color.Gray;
			nodeIpChangeTime.Name = "Node8";
			nodeIpChangeTime.Text = "Możliwość ustawienia czasu zmiany IP";
			nodeFeatures.ForeColor = Color.Gray;
			nodeFeatures.Name = "Features";
			nodeFeatures.Text = "Funkcjonalności programu BelriTix";
			treeResult.Nodes.AddRange(new TreeNode[] {
				nodeOnline,
				nodeNewest,
				nodeOSPrivacy,
				nodeConnectionPrivacy,
				nodeHistoryPrivacy,
				nodePorts,
				nodeVirus,
				nodeSpy,
				nodeFeatures});
			treeResult.SelectedImageIndex = 1;
			treeResult.Size = new Size(453, 201);
			treeResult.StateImageList = imgsNavigation;
			treeResult.TabIndex = 2;
			// 
			// imgsTree
			// 
			imgsTree.ImageStream = (ImageListStreamer)resources.GetObject("imgsTree.ImageStream");
			imgsTree.TransparentColor = Color.Transparent;
			imgsTree.Images.SetKeyName(0, "ok.png");
			imgsTree.Images.SetKeyName(1, "warn.png");
			imgsTree.Images.SetKeyName(2, "wrong.png");
			// 
			// btnScan
			// 
			btnScan.Location = new Point(18, 30);
			btnScan.Name = "btnScan";
			btnScan.Size = new Size(98, 23);
			btnScan.TabIndex = 0;
			btnScan.Text = "Skanuj";
			btnScan.UseVisualStyleBackColor = true;
			btnScan.Click += new EventHandler(btnScan_Click);
			// 
			// barProgress
			// 
			barProgress.ImeMode = ImeMode.NoControl;
			barProgress.Location = new Point(139, 30);
			barProgress.Minimum = 1;
			barProgress.Name = "barProgress";
			barProgress.Size = new Size(332, 23);
			barProgress.Step = 1;
			barProgress.TabIndex = 1;
			barProgress.Value = 1;
			// 
			// boxLanguage
			// 
			boxLanguage.FormattingEnabled = true;
			boxLanguage.Location = new Point(0, 382);
			boxLanguage.Name = "boxLanguage";
			boxLanguage.Size = new Size(104, 21);
			boxLanguage.TabIndex = 13;
			toolTip.SetToolTip(boxLanguage, "Select language");
			boxLanguage.SelectionChangeCommitted += new EventHandler(boxLanguage_SelectionChangeCommitted);
			// 
			// pnlBasic
			// 
			pnlBasic.Controls.Add(browserBasic);
			pnlBasic.Location = new Point(12, 391);
			pnlBasic.Name = "pnlBasic";
			pnlBasic.Size = new Size(504, 390);
			pnlBasic.TabIndex = 14;
			pnlBasic.Visible = false;
			// 
			// browserBasic
			// 
			browserBasic.Dock = DockStyle.Fill;
			browserBasic.Location = new Point(0, 0);
			browserBasic.MinimumSize = new Size(20, 20);
			browserBasic.Name = "browserBasic";
			browserBasic.Size = new Size(504, 390);
			browserBasic.TabIndex = 0;
			browserBasic.Url = new Uri("http://www.product-info.example/", UriKind.Absolute);
			// 
			// pnlAdv
			// 
			pnlAdv.Controls.Add(browserAdv);
			pnlAdv.Location = new Point(35, 375);
			pnlAdv.Name = "pnlAdv";
			pnlAdv.Size = new Size(504, 390);
			pnlAdv.TabIndex = 1;
			pnlAdv.Visible = false;
			// 
			// browserAdv
			// 
			browserAdv.Dock = DockStyle.Fill;
			browserAdv.Location = new Point(0, 0);
			browserAdv.MinimumSize = new Size(20, 20);
			browserAdv.Name = "browserAdv";
			browserAdv.Size = new Size(504, 390);
			browserAdv.TabIndex = 15;
			browserAdv.Url = new Uri("http://www.product-info.example/", UriKind.Absolute);
			// 
			// DefaultView
			// 
			AllowDrop = true;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Gainsboro;
			BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			BackgroundImageLayout = ImageLayout.None;
			ClientSize = new Size(620, 406);
			Controls.Add(pnlBasic);
			Controls.Add(boxLanguage);
			Controls.Add(pnlAdv);
			Controls.Add(btnAdvancedPage);
			Controls.Add(btnBasePage);
			Controls.Add(pnlWelcome);
			Controls.Add(pnlScan);
			Controls.Add(btnScanPage);
			DoubleBuffered = true;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			HelpButton = true;
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			Name = "DefaultView";
			SizeGripStyle = SizeGripStyle.Hide;
			Text = "BelriTix Privacy Scanner";
			pnlWelcome.ResumeLayout(false);
			pnlScan.ResumeLayout(false);
			boxRaport.ResumeLayout(false);
			pnlRaport.ResumeLayout(false);
			pnlRaport.PerformLayout();
			boxScan.ResumeLayout(false);
			pnlBasic.ResumeLayout(false);
			pnlAdv.ResumeLayout(false);
			ResumeLayout(false);
		}
		
		/// <summary>
		/// Rebuilds the whole tree from lm texts; node Names are what wkrUpdateData_ProgressChanged
		/// later passes to Find, so they must equal the data item names.
		/// </summary>
		void UpdateTree()
		{
			treeResult.Nodes.Clear();
			
			#region constructor
			TreeNode[] OSPrivacy = new TreeNode[]
			{
				new TreeNode(lm.GetTreeView("system privacy.login name")),
				new TreeNode(lm.GetTreeView("system privacy.system name")),
				new TreeNode(lm.GetTreeView("system privacy.machine name"))
			};
			int index = 0;	
			String[] tableNames = { "LoginName", "OSName", "MachineName" };
			// Names are assigned by position, so each name array must list the same count in the
			// same order as its node array, or the loop throws or mislabels.
			foreach(String tableName in tableNames) {
				OSPrivacy[index++].Name = tableName;
			}
			
			TreeNode[] ConnectionPrivacy = new TreeNode[]
			{
				new TreeNode(lm.GetTreeView("connection privacy.ip")),
				new TreeNode(lm.GetTreeView("connection privacy.city")),
				new TreeNode(lm.GetTreeView("connection privacy.google-maps")),
				new TreeNode(lm.GetTreeView("connection privacy.isp")),
				new TreeNode(lm.GetTreeView("connection privacy.connections count"))
			};
			index = 0;
			String[] tableNames2 = { "ip", "city", "koords-lat", "isp", "Connections"};
			foreach(String tableName in tableNames2) {
				ConnectionPrivacy[index++].Name = tableName;
			}
			
			TreeNode[] HistoryPrivacy = new TreeNode[]
			{
				new TreeNode(lm.GetTreeView("history privacy.gg")),
				new TreeNode(lm.GetTreeView("history privacy.icq")),
				new TreeNode(lm.GetTreeView("history privacy.aim")),
				new TreeNode(lm.GetTreeView("history privacy.torrent")),
			};
			index = 0;
			String[] tableNames3 = { "GGNumber", "ICQNumber", "AIMProfile", "Torrent" };
			foreach(String tableName in tableNames3) {
				HistoryPrivacy[index++].Name = tableName;
			}
			TreeNode[] Features = new TreeNode[]
			{
				new TreeNode(lm.GetTreeView("features.hide ip")),
				new TreeNode(lm.GetTreeView("features.hide os")),
				new TreeNode(lm.GetTreeView("features.vpn")),
				new TreeNode(lm.GetTreeView("features.download")),
				new TreeNode(lm.GetTreeView("features.restricted ip")),
				new TreeNode(lm.GetTreeView("features.max bandwith")),
				new TreeNode(lm.GetTreeView("features.virtual work groups")),
				new TreeNode(lm.GetTreeView("features.torrent")),
				new TreeNode(lm.GetTreeView("features.hide private files")),
				new TreeNode(lm.GetTreeView("features.free lastfm")),
				new TreeNode(lm.GetTreeView("features.free megavideo")),
				new TreeNode(lm.GetTreeView("features.anonymous torrent")),
				new TreeNode(lm.GetTreeView("features.browser history")),
				new TreeNode(lm.GetTreeView("features.forum ip")),
				new TreeNode(lm.GetTreeView("features.ip change time")),
			};
			// Gray marks the feature entries as informational rather than scanned results.
			foreach (TreeNode it in Features) {
				it.ForeColor = Color.Gray;
			}
			#endregion
			
			TreeNode[] list = new TreeNode[]
			{
				#region nodes
				new TreeNode(lm.GetTreeView("online")),
				new TreeNode(lm.GetTreeView("newest cyteno")),
				new TreeNode(lm.GetTreeView("system privacy"), OSPrivacy),
				new TreeNode(lm.GetTreeView("connection privacy"), ConnectionPrivacy),
				new TreeNode(lm.GetTreeView("history privacy"), HistoryPrivacy),
				new TreeNode(lm.GetTreeView("hack threat")),
				new TreeNode(lm.GetTreeView("virus threat")),
				new TreeNode(lm.GetTreeView("spy threat")),
				new TreeNode(lm.GetTreeView("features"), Features),
				#endregion
			};
			
			index = 0;
			// "virus" is the Name these nodes get, and it is the string that item.GetName() must
			// produce for a match.
			String[] tableNames4 = { "IsOnline", "NewestCyteno", "OSPrivacy", "ConnectionPrivacy", "HistoryPrivacy", "ports", "virus", "spy", "Features" };
			foreach(String tableName in tableNames4) {
				list[index++].Name = tableName;
			}
			// Indexes 1 and 8 are the "newest cyteno" and "features" entries of the list above;
			// reordering that list needs these updated too.
			list[1].ForeColor = Color.Gray;
			list[8].ForeColor = Color.Gray;
			treeResult.Nodes.AddRange(list);
		}

		private void btnScan_Click(object sender, EventArgs e)
		{
			// Locking the language box keeps ChangeLanguage from rebuilding the tree while results
			// arrive.
			btnScan.Enabled = false;
			btnFix.Enabled = false;
			btnFixEnabled = false;
			boxLanguage.Enabled = false;
			SetRaportLabel(lm.GetScannerReport("in progress"), false);
			Cursor = Cursors.WaitCursor;
			// Starts each scan from a fresh tree, so text appended by the previous scan is not
			// doubled.
			UpdateTree();
			// btnScan stays disabled until RunWorkerCompleted, so the worker is not started while
			// busy from this button.
			wkrUpdateData.RunWorkerAsync();
		}

		private void wkrUpdateData_DoWork(object sender, DoWorkEventArgs e)
		{
			// Blocks the worker until the model finishes; progress arrives meanwhile through
			// OnModelChange.
			controller.UpdateModel("Data", null);
		}

		private void wkrUpdateData_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ModelEvent evt = (ModelEvent) e.UserState;
			switch (evt.key) {
				case EventType.SERVERS_COUNT_EVENT:
					barProgress.Maximum = (int) evt.value;
					break;
				case EventType.NEW_COUNT_EVENT:
					DataItem item = (DataItem) evt.value;
					// Find searches all descendants and returns every node with that Name, so
					// duplicate names are all updated.
					foreach (TreeNode node in treeResult.Nodes.Find(item.GetName(), true)) {
						// Full type-name strings select the case: a Category with threats gets its
						// value appended in parentheses, a Property gets its value appended as is.
						if (item.GetType().ToString() == "BelriTix.DataModel.Category" && item.GetThreatCount() != 0) {
							node.Text += " (" + lm.GetTreeView("threat") + " " + item.GetValue() + ")";
						} else if (item.GetType().ToString() == "BelriTix.DataModel.Property") {
							// A value that is itself a tree-view key is shown translated;
							// otherwise the raw value is shown.
							if (item.GetValue() != null && lm.IsTreeViewContain(item.GetValue())) {
								node.Text += " " + lm.GetTreeView(item.GetValue());
							} else {
								node.Text += " " + item.GetValue();
							}
						}
						
						// Inactive items get warn and gray even when they have threats; only
						// active items are judged by threat count.
						if (!item.IsActive()) {
							node.ForeColor = Color.Gray;
							node.ImageKey = "warn.png";
							node.SelectedImageKey = "warn.png";
						} else if (item.GetThreatCount() == 0) {
							node.ImageKey = "ok.png";
							node.SelectedImageKey = "ok.png";
						} else {
							node.ImageKey = "wrong.png";
							node.SelectedImageKey = "wrong.png";
							node.ForeColor = Color.Red;
						}
					}
					// PerformStep stops at Maximum, so extra events leave the bar full.
					barProgress.PerformStep();
					btnFixEnabled = true;
					break;
				case EventType.THREAT_EVENT:
					String msg = lm.GetScannerReport("threat");
					// The event value sits between the threat text and the fix text, on its own
					// line.
					msg += evt.value + "\n";
					msg += lm.GetScannerReport("fix");
					SetRaportLabel(msg, true);
					break;
				case EventType.NO_SERVERS_EVENT:
					SetRaportLabel(lm.GetScannerReport("no servers"), true);
					btnFixEnabled = false;
					break;
				default:
					btnFixEnabled = false;
					break;
			}
		}

		private void wkrUpdateData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			Cursor = Cursors.Default;
			btnScan.Enabled = true;
			boxLanguage.Enabled = true;
			if (btnFixEnabled) {
				btnFix.Enabled = true;
			}
			// Resets the bar for the next scan; Maximum stays until the next SERVERS_COUNT_EVENT.
			barProgress.Value = barProgress.Minimum;
		}
		
		/// <summary>
		/// Red marks a threat or error message; black marks a neutral one.
		/// </summary>
		void SetRaportLabel(String msg, bool threat)
		{
			lblRaport.Text = msg;
			if (threat) {
				lblRaport.ForeColor = Color.Red;
			} else {
				lblRaport.ForeColor = Color.Black;
			}
		}
		#endregion

		#region GUI events
		void btnScanPage_Click(object sender, EventArgs e)
		{
			SetButtonStateClick(sender, SCAN_NAVI_BTN, pnlScan);
		}

		void btnScanPage_MouseHover(object sender, EventArgs e)
		{
			SetButtonState(sender, SCAN_NAVI_BTN, HOVER);
		}
		
		void btnScanPage_MouseLeave(object sender, EventArgs e)
		{
			SetButtonStateLeave();
		}
		
		void btnBasePage_MouseHover(object sender, EventArgs e)
		{
			SetButtonState(sender, BASE_NAVI_BTN, HOVER);
		}
		
		void btnBasePage_MouseLeave(object sender, EventArgs e)
		{
			SetButtonStateLeave();
		}

		void btnAdvancedPage_Click(object sender, EventArgs e)
		{
			SetButtonStateClick(sender, ADV_NAVI_BTN, pnlAdv);
		}

		void btnAdvancedPage_MouseHover(object sender, EventArgs e)
		{
			SetButtonState(sender, ADV_NAVI_BTN, HOVER);
		}
		
		void btnAdvancedPage_MouseLeave(object sender, EventArgs e)
		{
			SetButtonStateLeave();
		}

		void btnWelcomeScan_MouseEnter(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			btn.Image = GetImage(imgsScan, "button_main_hover.png");
		}

		void btnWelcomeScan_MouseLeave(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			btn.Image = GetImage(imgsScan, "button_main_normalny.png");
		}

		void btnBasePage_Click(object sender, EventArgs e)
		{
			SetButtonStateClick(sender, BASE_NAVI_BTN, pnlBasic);
		}

		void btnWelcomeScan_Click(object sender, EventArgs e)
		{
			// btnScanPage is passed as sender because SetButtonState casts the sender to the
			// button whose image it changes.
			btnScanPage_Click(btnScanPage, e);
			btnScan_Click(sender, e);
		}

		void btnFix_Click(object sender, EventArgs e)
		{
			// The address comes from the language file and is opened by the shell's default
			// handler.
			System.Diagnostics.Process.Start(lm.GetScanPage("fix button website"));
		}

		void boxLanguage_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ChangeLanguage((String)boxLanguage.SelectedItem);
			// Stores the choice under "currentLanguage" so it can be picked up again later.
			ResourceManager.SetLanguageSectionValue("currentLanguage", (String)boxLanguage.SelectedItem);
			// The welcome text is painted, not held in a label, so it must be repainted to show
			// the new language.
			pnlWelcomeText.Refresh();
		}
		
		void pnlWelcomeText_Paint(object sender, PaintEventArgs e)
		{
			Graphics gfx = e.Graphics;
			Font font = new Font("Calibri", 24, FontStyle.Bold);
			using (font)
			using (SolidBrush shadow = new SolidBrush(Color.FromArgb(100, Color.Black)))
			{
				gfx.TextRenderingHint =  System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				// Each string is drawn twice: semi-transparent black shifted 2 pixels as a shadow,
				// then white on top.
				gfx.DrawString(lm.GetWelcomePage("title"), font, shadow, 2, 2);
				gfx.DrawString(lm.GetWelcomePage("title"), font, Brushes.White, 0, 0);
			}
			
			font = new Font("Calibri", 20, FontStyle.Regular);
			using (font)
			using (SolidBrush shadow = new SolidBrush(Color.FromArgb(100, Color.Black)))
			{
				// The language file holds the two characters backslash and n; they are turned into
				// real line breaks before drawing.
				String desc = lm.GetWelcomePage("desc").Replace("\\n", "\n");
				gfx.DrawString(desc, font, shadow, 2, 52);
				gfx.DrawString(desc, font, Brushes.White, 0, 50);
			}
		}
		#endregion
	}
}
