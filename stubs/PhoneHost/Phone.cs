// Stand-in for the phone platform (Android, iOS), which can't run here. It does the platform's part
// for MAUI's Controls layer and no more: a main loop and dispatcher, the app data folder, named font
// sizes, a window whose pages get a small handler, and alerts. It starts the app as the host would,
// shows the window's page as text and carries out typed actions on it.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using Play_Renvitec;

namespace PhoneHost;

public class Phone
{
    const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";

    readonly TextWriter output;
    readonly MainLoop loop = new MainLoop();
    readonly IMauiContext context;
    readonly Window window;

    Phone(string dataFolder, TextWriter output)
    {
        this.output = output;
        SynchronizationContext.SetSynchronizationContext(loop);
        DispatcherProvider.SetCurrent(new InlineDispatcher());
        typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { new DataFolder(dataFolder) });
        DependencyService.Register<IFontNamedSizeService, FontSizes>();

        MauiApp app = MauiProgram.CreateMauiApp();
        context = new MauiContext(new PhoneServices(app.Services, this));
        window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(new ActivationState(context));
        window.Handler = new StandInHandler(context);
        // As on the phone, a page put into the window gets its handler at once.
        window.PropertyChanged += (sender, e) => Realize(window.Page);
    }

    /// <summary>
    /// Starts the app with dataFolder as its app data folder and shows its first page.
    /// </summary>
    public static Phone Start(string dataFolder, TextWriter output)
    {
        Phone phone = new Phone(dataFolder, output);
        phone.Show();
        return phone;
    }

    public Page ShownPage
    {
        get
        {
            Page page = Realize(window.Page);
            if (page is Shell shell)
            {
                ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
                return Realize(shell.CurrentPage);
            }
            return page is NavigationPage navigation ? Realize(navigation.CurrentPage) : page;
        }
    }

    /// <summary>
    /// Carries out one typed action, then shows the page.
    /// </summary>
    public void Do(string action)
    {
        string[] words = action.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Page page = ShownPage;
        string problem = words[0] switch
        {
            "type" when words.Length == 3 => Type(page.FindByName(words[1]), words[2]),
            "press" when words.Length > 1 => Press(page, words[1], words.Length == 3 ? words[2] : null),
            "tap" when words.Length == 2 => Tap(page.FindByName(words[1]) as View),
            "go" when words.Length > 1 && window.Page is Shell shell => Go(shell, action.Substring(3).Trim()),
            "back" => Back(),
            _ => "unknown action: " + action
        };
        if (problem != null)
        {
            output.WriteLine(problem);
        }
        Show();
    }

    string Type(object element, string text)
    {
        switch (element)
        {
            case Entry entry:
                entry.Text = text;
                return null;
            case DatePicker picker:
                picker.Date = DateTime.ParseExact(text, "yyyy-MM-dd", null);
                return null;
            default:
                return "no entry of that name";
        }
    }

    string Press(Page page, string text, string row)
    {
        IEnumerable<Element> elements = row == null ? Elements(page) : Rows(page).ElementAtOrDefault(int.Parse(row) - 1) ?? [];
        foreach (Element element in elements)
        {
            if ((element is Button button && button.Text == text) || (element is ImageButton image && ImageName(image.Source) == text))
            {
                ((IButtonController)element).SendClicked();
                return null;
            }
        }
        return "no button " + text;
    }

    string Tap(View view)
    {
        if (view == null)
        {
            return "nothing of that name";
        }
        MethodInfo sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (TapGestureRecognizer recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>())
        {
            sendTapped.Invoke(recognizer, new object[] { view, null });
        }
        return null;
    }

    string Go(Shell shell, string title)
    {
        ShellItem item = shell.Items.FirstOrDefault(i => i.Title == title);
        if (item == null)
        {
            return "no flyout item " + title;
        }
        ((IShellController)shell).OnFlyoutItemSelectedAsync(item);
        return null;
    }

    string Back()
    {
        window.Page.SendBackButtonPressed();
        return null;
    }

    /// <summary>
    /// Lets the app finish what the last action started (awaits, animations, navigation), then prints
    /// the shown page.
    /// </summary>
    void Show()
    {
        loop.RunUntilIdle();
        Page page = ShownPage;
        output.WriteLine($"== {page.GetType().Name}" + (window.Page is Shell shell ? " (flyout: " + string.Join(", ", shell.Items.Select(i => i.Title)) + ")" : ""));
        output.WriteLine(string.Join(Environment.NewLine, Elements(page).Select(Describe).Where(d => d != null)));
        int number = 1;
        foreach (List<Element> row in Rows(page))
        {
            output.WriteLine($"row {number++}: " + string.Join(" | ", row.Select(Describe).Where(d => d != null)));
        }
    }

    static string Describe(Element element)
    {
        return element switch
        {
            Label label => "label: " + label.Text,
            Entry entry => $"entry {entry.StyleId}: " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text),
            DatePicker picker => $"date {picker.StyleId}: {picker.Date:yyyy-MM-dd}",
            Button button => $"button [{button.Text}]",
            ImageButton image => $"button [{ImageName(image.Source)}]",
            Image image => "image " + ImageName(image.Source) + (image.StyleId == null ? "" : $" ({image.StyleId})"),
            _ => null
        };
    }

    static string ImageName(ImageSource source)
    {
        return (source as FileImageSource)?.File;
    }

    /// <summary>
    /// The visible elements of a page or row, outside its collections, in layout order.
    /// </summary>
    static IEnumerable<Element> Elements(Element parent)
    {
        foreach (Element child in ((IVisualTreeElement)parent).GetVisualChildren().OfType<Element>())
        {
            if (child is VisualElement visual && !visual.IsVisible)
            {
                continue;
            }
            yield return child;
            if (child is not ItemsView)
            {
                foreach (Element element in Elements(child))
                {
                    yield return element;
                }
            }
        }
    }

    /// <summary>
    /// Realizes the rows of the page's collections from their item templates, as the platform does.
    /// </summary>
    static IEnumerable<List<Element>> Rows(Page page)
    {
        foreach (ItemsView items in Elements(page).OfType<ItemsView>())
        {
            foreach (object item in items.ItemsSource ?? Array.Empty<object>())
            {
                View row = (View)items.ItemTemplate.CreateContent();
                row.BindingContext = item;
                yield return Elements(row).Prepend(row).ToList();
            }
        }
    }

    Page Realize(Page page)
    {
        if (page != null && page.Handler == null)
        {
            page.Handler = new StandInHandler(context);
        }
        return page;
    }

    Task<bool> Alert(Page page, AlertArguments alert)
    {
        output.WriteLine($"alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
        // No dialog appears here. The alert is printed and answers false at once, as if cancel had
        // been chosen, whereas MAUI waits for the user to choose.
        return Task.FromResult(false);
    }

    /// <summary>
    /// The app's services, with the platform's alert added.
    /// </summary>
    class PhoneServices(IServiceProvider services, Phone phone) : IServiceProvider, IKeyedServiceProvider
    {
        public object GetService(Type serviceType)
        {
            return services.GetService(serviceType);
        }

        public object GetKeyedService(Type serviceType, object serviceKey)
        {
            return AlertKey.Equals(serviceKey)
                ? new Func<Page, AlertArguments, Task<bool>>(phone.Alert)
                : ((IKeyedServiceProvider)services).GetKeyedService(serviceType, serviceKey);
        }

        public object GetRequiredKeyedService(Type serviceType, object serviceKey)
        {
            return GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("No service " + serviceType);
        }
    }

    /// <summary>
    /// The platform's handler, reduced to holding the MauiContext and completing navigation.
    /// </summary>
    class StandInHandler(IMauiContext context) : IViewHandler
    {
        public IMauiContext MauiContext => context;
        public IElement VirtualView { get; private set; }
        IView IViewHandler.VirtualView => VirtualView as IView;
        /// <summary>
        /// This is null here, whereas a platform handler returns its native view.
        /// </summary>
        public object PlatformView => null;
        public bool HasContainer { get; set; }
        public object ContainerView => null;

        /// <summary>
        /// The context passed in is ignored and the one given at construction is kept, whereas
        /// MAUI's handlers store the new context.
        /// </summary>
        public void SetMauiContext(IMauiContext mauiContext)
        {
        }

        public void SetVirtualView(IElement view)
        {
            VirtualView = view;
        }

        /// <summary>
        /// This does nothing here, whereas MAUI's handlers map the changed property onto the native
        /// view.
        /// </summary>
        public void UpdateValue(string property)
        {
        }

        /// <summary>
        /// Only navigation requests are handled, and they finish at once, whereas the platform's
        /// handler first updates its native pages. Every other command is ignored.
        /// </summary>
        public void Invoke(string command, object args = null)
        {
            if (args is NavigationRequest request)
            {
                ((IStackNavigation)VirtualView).NavigationFinished(request.NavigationStack);
            }
        }

        public void DisconnectHandler()
        {
        }

        public Size GetDesiredSize(double widthConstraint, double heightConstraint)
        {
            // Every view measures as zero here, whereas a platform handler measures its native
            // view.
            return Size.Zero;
        }

        public void PlatformArrange(Rect frame)
        {
        }
    }

    /// <summary>
    /// The phone's main thread: awaits in the app resume here, and the host runs them until every
    /// async event handler has finished (or 10 s have passed).
    /// </summary>
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int running;

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Add((callback, state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref running);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref running);
        }

        public void RunUntilIdle()
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while ((Volatile.Read(ref running) > 0 || queue.Count > 0) && DateTime.Now < end)
            {
                if (queue.TryTake(out (SendOrPostCallback callback, object state) work, 100))
                {
                    work.callback(work.state);
                }
            }
        }
    }

    class InlineDispatcher : IDispatcher, IDispatcherProvider
    {
        /// <summary>
        /// No dispatch is reported as needed on any thread, and Dispatch runs the action at once on
        /// the caller's thread. MAUI's dispatcher posts actions to the UI thread's queue instead.
        /// </summary>
        public bool IsDispatchRequired => false;

        public IDispatcher GetForCurrentThread()
        {
            return this;
        }

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        public IDispatcherTimer CreateTimer()
        {
            // This throws, unlike MAUI's dispatcher, which returns a timer.
            throw new NotSupportedException();
        }
    }

    class DataFolder(string path) : IFileSystem
    {
        /// <summary>
        /// The cache folder is the same folder as app data, whereas the platform gives the app a
        /// separate cache folder.
        /// </summary>
        public string CacheDirectory => path;
        public string AppDataDirectory => path;

        public Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            throw new NotSupportedException();
        }

        public Task<bool> AppPackageFileExistsAsync(string filename)
        {
            // No packaged file exists here and opening one throws, unlike MAUI, which reads files
            // bundled with the app.
            return Task.FromResult(false);
        }
    }

    class FontSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            return size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 12,
                NamedSize.Medium => 16,
                NamedSize.Large => 20,
                _ => 14
            };
        }
    }
}
