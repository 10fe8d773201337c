// Stand-in host: the phone's platform head. It does what Forms.Init and LoadApplication do on a
// phone (platform services, system resources, property store, alerts, page appearance), starts the
// app and passes the user's commands to the page on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Runs an app on the stand-in phone. Start() starts it; Do(command) passes one command and
    /// returns what the screen shows afterwards. One host at a time per process (Xamarin.Forms keeps
    /// its platform in static state).
    /// </summary>
    public sealed partial class Host : IDisposable
    {
        const string PopupNavigationTypeName = "Rg.Plugins.Popup.Services.PopupNavigation";

        readonly Func<Application> createApp;
        readonly Action<Host> registerServices;
        readonly List<string> messages = new List<string>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<DevicePrompt> prompts = new List<DevicePrompt>();
        readonly MainThread mainThread;
        readonly HttpActivity httpActivity = new HttpActivity();
        List<Page> shownPages = new List<Page>();
        ScreenItem lastTyped;
        Type popupNavigationType;
        int busy;
        readonly Dictionary<string, int> openedLinks = new Dictionary<string, int>();

        public Host(Func<Application> createApp, Action<Host> registerServices)
        {
            this.createApp = createApp;
            this.registerServices = registerServices;
            DataFolder = Environment.GetEnvironmentVariable("RALRELIA_DATA");
            if (string.IsNullOrWhiteSpace(DataFolder))
            {
                DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ralrelia");
            }

            Directory.CreateDirectory(DataFolder);
            SettleMilliseconds = ReadNumber("RALRELIA_PHONE_SETTLE_MS", 400);
            MaxWaitMilliseconds = ReadNumber("RALRELIA_PHONE_WAIT_MS", 30000);
            mainThread = new MainThread(ex => Say("error: " + Describe(ex)));
        }

        /// <summary>
        /// Where the phone keeps the app's files (downloads, prints, shared documents, biometric keys,
        /// app properties): RALRELIA_DATA, else .ralrelia in the user's home folder, the same folder
        /// as the app's own data.
        /// </summary>
        public string DataFolder { get; }

        public Application App { get; private set; }

        public bool HasQuit { get; internal set; }

        /// <summary>
        /// True while the app shows its loading overlay.
        /// </summary>
        public bool IsLoading { get; set; }

        /// <summary>
        /// How long the app must stay idle (no main-thread work, no HTTP) before the screen is read.
        /// </summary>
        public int SettleMilliseconds { get; set; }

        public int MaxWaitMilliseconds { get; set; }

        public MainThread MainThread => mainThread;

        /// <summary>
        /// Sets up the platform, creates the app, sends start and returns the first screen.
        /// </summary>
        public string Start()
        {
            // The phone's language and region: the user's locale when the machine has one, else US English.
            if (string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name))
            {
                // A machine that reports only the invariant culture (empty name) gets US English
                // here, since a real phone always reports a named locale; every other machine
                // keeps its own culture.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            }

            mainThread.Invoke(() =>
            {
                CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture ?? CultureInfo.CurrentCulture;
                CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture ?? CultureInfo.CurrentUICulture;
                Device.PlatformServices = new PhonePlatformServices(mainThread, this);
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(new string[0]);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new PhoneSystemResources());
                DependencyService.RegisterSingleton<IDeserializer>(new PhonePropertyStore(DataFolder));
                registerServices?.Invoke(this);

                // A phone's platform shows native dialogs for these signals. Here each
                // DisplayAlert, DisplayActionSheet and DisplayPromptAsync call is only queued as a
                // text line, and the page's awaiting task stays pending until an ok, cancel, tap
                // or back command answers it.
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (sender, arguments) => OnAlert(arguments));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (sender, arguments) => OnActionSheet(arguments));
                MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (sender, arguments) => OnPrompt(arguments));
            });

            try
            {
                mainThread.Invoke(() =>
                {
                    App = createApp();
                    Application.Current = App;
                    var navigation = new PhoneNavigation();
                    App.NavigationProxy.Inner = navigation;
                    App.PropertyChanged += (sender, arguments) =>
                    {
                        if (arguments.PropertyName == nameof(Application.MainPage))
                        {
                            navigation.Clear();
                        }
                    };
                    App.SendStart();
                });
            }
            catch (Exception ex)
            {
                Say("error: the app did not start: " + Describe(ex));
                HasQuit = true;
                return TakeMessages();
            }

            Settle();
            return Screen();
        }

        /// <summary>
        /// Passes one command to the phone, waits for the app to settle and returns the screen.
        /// </summary>
        public string Do(string command)
        {
            command = (command ?? string.Empty).Trim();
            if (command.Length == 0)
            {
                return string.Empty;
            }

            if (App == null)
            {
                return "(the app is not running)" + Environment.NewLine;
            }

            string verb = command.Split(' ')[0].ToLowerInvariant();
            string rest = command.Substring(verb.Length).Trim();
            try
            {
                switch (verb)
                {
                    case "quit":
                    case "exit":
                        HasQuit = true;
                        return string.Empty;
                    case "help":
                        return Help;
                    case "show":
                        break;
                    case "sleep":
                        Sleep(rest);
                        break;
                    default:
                        mainThread.Invoke(() => Run(verb, rest));
                        break;
                }
            }
            catch (Exception ex)
            {
                Say("error: " + Describe(ex));
            }

            Settle();
            return Screen();
        }

        public const string Help =
            "commands: tap <text|id|row N|outside> | type <entry> <text> | enter [entry] | pick <picker> <item> | toggle <switch> | " +
            "ok [text] | cancel | back | show | sleep <minutes> | finger ok|fail|cancel | photo <file>|cancel | quit";

        /// <summary>
        /// Adds a line (a toast, a link opened, a file written) to the output of the current command.
        /// </summary>
        public void Say(string message)
        {
            lock (messages)
            {
                messages.Add(message);
            }
        }

        /// <summary>
        /// A device prompt (fingerprint reader, camera) that waits for the user's answer; the
        /// answer is the command that starts with <paramref name="command"/>. answer returns false
        /// (after saying why) when it did not understand, and the prompt stays open.
        /// </summary>
        public object Ask(string command, string text, Func<string, bool> answer)
        {
            var prompt = new DevicePrompt { Command = command, Text = text, Answer = answer };
            lock (prompts)
            {
                prompts.Add(prompt);
            }

            return prompt;
        }

        /// <summary>
        /// Takes a prompt off the screen (the app cancelled it).
        /// </summary>
        public void Withdraw(object prompt)
        {
            lock (prompts)
            {
                prompts.Remove(prompt as DevicePrompt);
            }
        }

        /// <summary>
        /// Something on screen for a while (a toast): the host waits for it to end before reading the
        /// screen. Dispose when it ends.
        /// </summary>
        public IDisposable Busy()
        {
            Interlocked.Increment(ref busy);
            return new BusyToken(this);
        }

        sealed class BusyToken : IDisposable
        {
            Host host;

            public BusyToken(Host host)
            {
                this.host = host;
            }

            public void Dispose()
            {
                if (Interlocked.Exchange(ref host, null) is Host owner)
                {
                    Interlocked.Decrement(ref owner.busy);
                }
            }
        }

        /// <summary>
        /// Opens the camera or the gallery: `photo &lt;image file&gt;` hands that file back as the picture,
        /// `photo cancel` closes it (taken gets null).
        /// </summary>
        public object AskForPhoto(string source, Action<string> taken)
        {
            // A phone's camera or gallery produces its own picture; here the user names an
            // existing image file, and a relative name is resolved against the process's working
            // directory before its full path is handed back.
            return Ask("photo", "prompt: the " + source + " is open (photo <image file> | photo cancel)", answer =>
            {
                answer = Unquote(answer.Trim());
                if (answer == "cancel")
                {
                    taken(null);
                    return true;
                }

                if (answer.Length == 0 || !File.Exists(Path.GetFullPath(answer)))
                {
                    Say("? no image file '" + answer + "'");
                    return false;
                }

                taken(Path.GetFullPath(answer));
                return true;
            });
        }

        /// <summary>
        /// Shows the fingerprint prompt: `finger ok` (a known finger), `finger fail` (an unknown
        /// one) or `finger cancel` answers it.
        /// </summary>
        public object AskForFingerprint(string title, string reason, Action<string> answered)
        {
            return Ask("finger", "prompt: fingerprint: " + Join(title, reason) + " (finger ok | finger fail | finger cancel)", answer =>
            {
                answer = answer.Trim().ToLowerInvariant();
                if (answer != "ok" && answer != "fail" && answer != "cancel")
                {
                    Say("? answer finger ok, finger fail or finger cancel");
                    return false;
                }

                answered(answer);
                return true;
            });
        }

        void Run(string verb, string rest)
        {
            DevicePrompt prompt;
            lock (prompts)
            {
                prompt = prompts.FirstOrDefault(p => p.Command == verb);
            }

            if (prompt != null)
            {
                if (prompt.Answer(rest))
                {
                    lock (prompts)
                    {
                        prompts.Remove(prompt);
                    }
                }

                return;
            }

            Dialog dialog = dialogs.FirstOrDefault();
            if (dialog != null && verb != "ok" && verb != "cancel" && verb != "back" && !(verb == "tap" && dialog.Choose != null) && !(verb == "type" && dialog.Accept))
            {
                Say("? an alert is open: answer it first (ok / cancel" + (dialog.Choose != null ? " / tap <choice>" : string.Empty) + ")");
                return;
            }

            switch (verb)
            {
                case "ok":
                    if (dialog == null)
                    {
                        Say("? no alert is open");
                        return;
                    }

                    dialogs.Remove(dialog);
                    dialog.Ok(rest);
                    return;
                case "cancel":
                    if (dialog == null)
                    {
                        Say("? no alert is open");
                        return;
                    }

                    dialogs.Remove(dialog);
                    dialog.Cancel();
                    return;
                case "back":
                    Back(dialog);
                    return;
                case "tap":
                    if (dialog != null)
                    {
                        dialogs.Remove(dialog);
                        if (!dialog.Choose(rest))
                        {
                            dialogs.Insert(0, dialog);
                            Say("? no choice '" + rest + "' in the open list");
                        }

                        return;
                    }

                    Tap(rest);
                    return;
                case "type":
                    if (dialog != null)
                    {
                        dialog.Text = rest;
                        return;
                    }

                    TypeInto(rest);
                    return;
                case "enter":
                    Enter(rest);
                    return;
                case "pick":
                    Pick(rest);
                    return;
                case "toggle":
                    Toggle(rest);
                    return;
                case "finger":
                    Say("? no fingerprint prompt is open");
                    return;
                case "photo":
                    Say("? no camera is open");
                    return;
                default:
                    Say("? unknown command '" + verb + "'. " + Help);
                    return;
            }
        }

        void Tap(string target)
        {
            PageReader reader = Read();
            ScreenItem item = reader.Find(target, i => i.Tap != null) ?? reader.Find(target, i => reader.TapActionFor(i) != null);
            MethodInfo backgroundClick = CurrentPage.GetType().GetMethod("SendBackgroundClick", Type.EmptyTypes);
            if (item == null && backgroundClick != null && string.Equals(target, "outside", StringComparison.OrdinalIgnoreCase))
            {
                // A tap on the dimmed background around a popup.
                backgroundClick.Invoke(CurrentPage, null);
                return;
            }

            if (item == null)
            {
                // A tap on a switch, check box or radio button flips it.
                ScreenItem toggle = FindNear(reader, target, i => i.Toggle != null, exactOnly: false);
                if (toggle != null)
                {
                    toggle.Toggle();
                    return;
                }

                Say("? nothing to tap named '" + target + "'");
                return;
            }

            reader.TapActionFor(item)();
        }

        /// <summary>
        /// type &lt;entry&gt; &lt;text&gt;: the entry is named by its id, x:Name, placeholder or the label
        /// before it; the longest name that fits is taken, or a "quoted" one.
        /// </summary>
        void TypeInto(string rest)
        {
            PageReader reader = Read();
            foreach ((string target, string value) in Splits(rest))
            {
                ScreenItem item = FindNear(reader, target, i => i.Type != null, exactOnly: true);
                if (item != null)
                {
                    item.Type(value);
                    lastTyped = item;
                    return;
                }
            }

            Say("? no entry named in '" + rest + "'");
        }

        void Enter(string target)
        {
            ScreenItem item = lastTyped;
            if (target.Length > 0)
            {
                item = FindNear(Read(), target, i => i.Enter != null, exactOnly: false);
            }

            if (item?.Enter == null)
            {
                Say("? no entry to press enter in");
                return;
            }

            item.Enter();
        }

        void Pick(string rest)
        {
            PageReader reader = Read();
            foreach ((string target, string value) in Splits(rest))
            {
                ScreenItem item = FindNear(reader, target, i => i.Pick != null, exactOnly: true);
                if (item != null && item.Pick(value))
                {
                    return;
                }
            }

            Say("? no picker and choice named in '" + rest + "'");
        }

        void Toggle(string target)
        {
            ScreenItem item = FindNear(Read(), target, i => i.Toggle != null, exactOnly: false);
            if (item == null)
            {
                Say("? no switch named '" + target + "'");
                return;
            }

            item.Toggle();
        }

        /// <summary>
        /// The item named by target, or else the first such item after a label that target names
        /// (the label beside a switch or above an entry).
        /// </summary>
        static ScreenItem FindNear(PageReader reader, string target, Func<ScreenItem, bool> usable, bool exactOnly)
        {
            ScreenItem item = reader.Find(target, usable);
            if (item != null && (!exactOnly || item.Names.Concat(new[] { item.Text }).Any(n => string.Equals(n, target, StringComparison.OrdinalIgnoreCase))))
            {
                return item;
            }

            foreach (ScreenItem label in reader.Items.Where(i => i.Kind == "label" || i.Kind == "tap"))
            {
                if (string.Equals(label.Text?.Trim().TrimEnd(':', '*').Trim(), target, StringComparison.OrdinalIgnoreCase))
                {
                    ScreenItem next = reader.Items.SkipWhile(i => i != label).FirstOrDefault(usable);
                    if (next != null)
                    {
                        return next;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Ways to read "name value": a "quoted name" first, else from the longest name down.
        /// </summary>
        static IEnumerable<(string, string)> Splits(string rest)
        {
            Match quoted = Regex.Match(rest, "^\"([^\"]*)\"\\s*(.*)$");
            if (quoted.Success)
            {
                yield return (quoted.Groups[1].Value, Unquote(quoted.Groups[2].Value));
                yield break;
            }

            MatchCollection spaces = Regex.Matches(rest, "\\s+");
            for (int index = spaces.Count - 1; index >= 0; index--)
            {
                yield return (rest.Substring(0, spaces[index].Index), Unquote(rest.Substring(spaces[index].Index + spaces[index].Length)));
            }

            yield return (rest, string.Empty);
        }

        static string Unquote(string value)
        {
            return value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value;
        }

        /// <summary>
        /// Android's back key: closes an open alert, else the top popup, else asks the top page
        /// (which pops a modal page or a navigation page).
        /// </summary>
        void Back(Dialog dialog)
        {
            if (dialog != null)
            {
                dialogs.Remove(dialog);
                dialog.Cancel();
                return;
            }

            if (Rg.Plugins.Popup.Popup.SendBackPressed())
            {
                return;
            }

            IReadOnlyList<Page> modals = App.NavigationProxy.ModalStack;
            Page root = modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage;
            if (root == null || !root.SendBackButtonPressed())
            {
                // Nothing quits here, unlike a phone, where an unhandled back leaves the app:
                // HasQuit stays false and later commands still reach the app.
                Say("back: nothing to go back to (the phone would leave the app)");
            }
        }

        /// <summary>
        /// sleep &lt;minutes&gt;: the app goes to the background and comes back. The phone's clock
        /// cannot be moved, so the times the app noted on going to sleep are moved back instead.
        /// </summary>
        void Sleep(string rest)
        {
            double minutes = 0;
            if (rest.Length > 0 && !double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out minutes))
            {
                Say("? sleep <minutes>");
                return;
            }

            // A real phone's clock keeps running while the app is away, but this one does not. So
            // the only times shifted are instance DateTime fields declared on the app's own
            // classes below Application; static fields and DateTime? fields are not collected.
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type type = App.GetType(); type != null && type != typeof(Application); type = type.BaseType)
            {
                fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(DateTime)));
            }

            // Only fields whose value changed across SendSleep are moved, and Settle first lets
            // the sleep handlers finish. For example, 'sleep 5' with a stamp set to 10:00 during
            // sleep leaves 9:55, so resume sees five minutes gone. With no number, minutes stays 0
            // and only sleep and resume are sent.
            Dictionary<FieldInfo, object> before = fields.ToDictionary(f => f, f => f.GetValue(App));
            mainThread.Invoke(() => App.SendSleep());
            Settle();
            mainThread.Invoke(() =>
            {
                foreach (FieldInfo field in fields.Where(f => !Equals(f.GetValue(App), before[f])))
                {
                    field.SetValue(App, ((DateTime)field.GetValue(App)).AddMinutes(-minutes));
                }
            });
            Say("slept " + minutes.ToString(System.Globalization.CultureInfo.InvariantCulture) + " min");
            mainThread.Invoke(() => App.SendResume());
        }

        void OnAlert(AlertArguments arguments)
        {
            string buttons = (arguments.Accept != null ? " [ok: " + arguments.Accept + "]" : string.Empty) + " [" + (arguments.Accept != null ? "cancel" : "ok") + ": " + arguments.Cancel + "]";
            dialogs.Add(new Dialog
            {
                Line = "alert: " + Join(arguments.Title, arguments.Message) + buttons,
                Ok = text => arguments.SetResult(arguments.Accept != null),
                Cancel = () => arguments.SetResult(false),
            });
        }

        void OnActionSheet(ActionSheetArguments arguments)
        {
            var choices = (arguments.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null).ToList();
            if (arguments.Destruction != null)
            {
                choices.Insert(0, arguments.Destruction);
            }

            // A phone's action sheet has no ok button; here 'ok' takes the first choice, which is
            // the destruction button when there is one. A tap matches a choice exactly first and
            // then ignoring case, so 'tap delete' finds 'Delete'.
            dialogs.Add(new Dialog
            {
                Line = "choose: " + (arguments.Title ?? string.Empty) + " [" + string.Join(" | ", choices) + "]" + (arguments.Cancel != null ? " [cancel: " + arguments.Cancel + "]" : string.Empty),
                Ok = text => arguments.SetResult(choices.FirstOrDefault()),
                Cancel = () => arguments.SetResult(arguments.Cancel),
                Choose = text =>
                {
                    string choice = choices.FirstOrDefault(c => c == text) ?? choices.FirstOrDefault(c => string.Equals(c, text, StringComparison.OrdinalIgnoreCase));
                    if (choice == null)
                    {
                        return false;
                    }

                    arguments.SetResult(choice);
                    return true;
                },
            });
        }

        void OnPrompt(PromptArguments arguments)
        {
            Dialog dialog = null;
            // A phone prompt answers with its text box; here 'ok <text>' answers with that text,
            // and a bare 'ok' answers with what 'type' stored, else the initial value, else empty.
            // For example, an initial value of 'Bob' and a bare 'ok' answers 'Bob'.
            dialog = new Dialog
            {
                Line = "prompt: " + Join(arguments.Title, arguments.Message) + (arguments.Placeholder != null ? " \"" + arguments.Placeholder + "\"" : string.Empty) + " [ok: " + arguments.Accept + "] [cancel: " + arguments.Cancel + "] (type <text>, then ok)",
                Text = arguments.InitialValue,
                Ok = text => arguments.SetResult(text.Length > 0 ? text : dialog.Text ?? string.Empty),
                Cancel = () => arguments.SetResult(null),
                Accept = true,
            };
            dialogs.Add(dialog);
        }

        static string Join(string title, string message)
        {
            return string.IsNullOrEmpty(title) ? message : string.IsNullOrEmpty(message) ? title : title + ": " + message;
        }

        /// <summary>
        /// Waits until the app is idle (no main-thread work, no HTTP in flight) for the settle time,
        /// telling pages that came on or went off screen, as a phone's renderers do.
        /// </summary>
        void Settle()
        {
            long deadline = Environment.TickCount64 + MaxWaitMilliseconds;
            while (Environment.TickCount64 < deadline && !HasQuit)
            {
                Thread.Sleep(20);
                if (mainThread.IdleMilliseconds >= SettleMilliseconds && httpActivity.IdleMilliseconds >= SettleMilliseconds && Volatile.Read(ref busy) == 0)
                {
                    if (!mainThread.Invoke(UpdateShownPages))
                    {
                        return;
                    }
                }
            }

            if (!HasQuit)
            {
                Say("(still busy after " + MaxWaitMilliseconds / 1000 + " s)");
            }
        }

        /// <summary>
        /// Sends Appearing to pages that came on screen and Disappearing to those that left, and marks
        /// every page in the app's stacks as shown by the platform (which lets their alerts through).
        /// </summary>
        bool UpdateShownPages()
        {
            if (App == null)
            {
                return false;
            }

            var shown = new List<Page>();
            IReadOnlyList<Page> modals = App.NavigationProxy.ModalStack;
            AddShown(modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage, shown);
            foreach (Page popup in PopupStack())
            {
                AddShown(popup, shown);
            }

            bool changed = false;
            foreach (Page page in AllPages())
            {
                if (!page.IsPlatformEnabled)
                {
                    page.IsPlatformEnabled = true;
                    changed = true;
                    if (page is NavigationPage navigationPage)
                    {
                        // As on a phone, a popped page leaves its stack when the platform has drawn the
                        // change (a later main-thread turn), so a pop asked for meanwhile waits and follows.
                        ((INavigationPageController)navigationPage).PopRequested += (sender, e) => e.Task = NextTurn();
                    }
                }
            }

            foreach (Page gone in Enumerable.Reverse(shownPages).Where(p => !shown.Contains(p)).ToList())
            {
                gone.SendDisappearing();
                changed = true;
            }

            List<Page> previous = shownPages;
            shownPages = shown;
            foreach (Page come in shown.Where(p => !previous.Contains(p)))
            {
                come.SendAppearing();
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// A task that completes on the main thread's next turn.
        /// </summary>
        static System.Threading.Tasks.Task<bool> NextTurn()
        {
            var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() => done.SetResult(true));
            return done.Task;
        }

        static void AddShown(Page page, List<Page> shown)
        {
            if (page == null)
            {
                return;
            }

            shown.Add(page);
            switch (page)
            {
                case NavigationPage navigation:
                    AddShown(navigation.CurrentPage, shown);
                    break;
                case TabbedPage tabbed:
                    AddShown(tabbed.CurrentPage, shown);
                    break;
                case CarouselPage carousel:
                    AddShown(carousel.CurrentPage, shown);
                    break;
                case FlyoutPage flyout:
                    AddShown(flyout.Detail, shown);
                    if (flyout.IsPresented)
                    {
                        AddShown(flyout.Flyout, shown);
                    }

                    break;
            }
        }

        IEnumerable<Page> AllPages()
        {
            var pages = new List<Page>();
            void Add(Page page)
            {
                if (page == null || pages.Contains(page))
                {
                    return;
                }

                pages.Add(page);
                foreach (Page inStack in page.Navigation.NavigationStack)
                {
                    Add(inStack);
                }

                foreach (Page child in page.LogicalChildren.OfType<Page>())
                {
                    Add(child);
                }
            }

            Add(App.MainPage);
            foreach (Page modal in App.NavigationProxy.ModalStack)
            {
                Add(modal);
            }

            foreach (Page popup in PopupStack())
            {
                Add(popup);
            }

            return pages;
        }

        /// <summary>
        /// The top of the screen: the top popup, else the top modal page, else the main page.
        /// </summary>
        public Page CurrentPage
        {
            get
            {
                return mainThread.Invoke(() =>
                {
                    List<Page> popups = PopupStack();
                    if (popups.Count > 0)
                    {
                        return popups[popups.Count - 1];
                    }

                    IReadOnlyList<Page> modals = App?.NavigationProxy.ModalStack;
                    return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : App?.MainPage;
                });
            }
        }

        PageReader Read()
        {
            return new PageReader(CurrentPage);
        }

        /// <summary>
        /// What the screen shows now, with the messages of the last command first.
        /// </summary>
        public string Screen()
        {
            string page = mainThread.Invoke(() =>
            {
                var builder = new StringBuilder();
                Page current = CurrentPage;
                if (current == null)
                {
                    return "(no page)" + Environment.NewLine;
                }

                int popups = PopupStack().Count;
                int modals = App.NavigationProxy.ModalStack.Count;
                if (popups > 0)
                {
                    builder.AppendLine("(popup " + popups + ")");
                }
                else if (modals > 0)
                {
                    builder.AppendLine("(modal " + modals + ")");
                }

                if (IsLoading)
                {
                    builder.AppendLine("(loading...)");
                }

                builder.Append(new PageReader(current).Text);
                foreach (Dialog dialog in dialogs)
                {
                    builder.AppendLine(dialog.Line + (dialog.Accept && !string.IsNullOrEmpty(dialog.Text) ? " typed: " + dialog.Text : string.Empty));
                }

                lock (prompts)
                {
                    foreach (DevicePrompt prompt in prompts)
                    {
                        builder.AppendLine(prompt.Text);
                    }
                }

                return builder.ToString();
            });
            return TakeMessages() + page;
        }

        /// <summary>
        /// Links the app handed to the phone's launcher or browser since the last look.
        /// </summary>
        void TakeOpenedLinks()
        {
            // On a phone, Launcher and Browser hand a link to another app. Here only types that
            // expose a static OpenedUris list are read, and openedLinks keeps a count per type, so
            // each link is printed once. For example, with three links seen and five now listed,
            // the last two are printed.
            foreach (string typeName in new[] { "Xamarin.Essentials.Launcher", "Xamarin.Essentials.Browser" })
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t?.GetProperty("OpenedUris", BindingFlags.Static | BindingFlags.Public) != null);
                if (!(type?.GetProperty("OpenedUris").GetValue(null) is IEnumerable opened))
                {
                    continue;
                }

                List<object> links = opened.Cast<object>().ToList();
                openedLinks.TryGetValue(typeName, out int seen);
                foreach (object link in links.Skip(seen))
                {
                    Say("opened link: " + link);
                }

                openedLinks[typeName] = links.Count;
            }
        }

        string TakeMessages()
        {
            TakeOpenedLinks();
            lock (messages)
            {
                string text = string.Concat(messages.Select(m => m + Environment.NewLine));
                messages.Clear();
                return text;
            }
        }

        List<Page> PopupStack()
        {
            if (popupNavigationType == null)
            {
                popupNavigationType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(PopupNavigationTypeName, false)).FirstOrDefault(t => t != null);
                if (popupNavigationType == null)
                {
                    return new List<Page>();
                }
            }

            PropertyInfo instance = popupNavigationType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
            object navigation = instance?.GetValue(null);
            var stack = navigation == null ? null : instance.PropertyType.GetProperty("PopupStack")?.GetValue(navigation) as IEnumerable;
            return stack?.OfType<Page>().ToList() ?? new List<Page>();
        }

        static string Describe(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }

            string where = (ex.StackTrace ?? string.Empty).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? string.Empty;
            return ex.GetType().Name + ": " + ex.Message + (where.Length > 0 ? " (" + where + ")" : string.Empty) + (ex.InnerException != null ? " <- " + Describe(ex.InnerException) : string.Empty);
        }

        static int ReadNumber(string name, int fallback)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out int value) ? value : fallback;
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            httpActivity.Dispose();
            mainThread.Dispose();
        }

        sealed class Dialog
        {
            public string Line;
            public string Text;
            public bool Accept;
            public Action<string> Ok;
            public Action Cancel;
            public Func<string, bool> Choose;
        }

        sealed class DevicePrompt
        {
            public string Command;
            public string Text;
            public Func<string, bool> Answer;
        }
    }
}
