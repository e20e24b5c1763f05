// STAND-IN for the Microsoft Management Console 3.0 managed API (Microsoft.ManagementConsole): only the
// members that the FlashMAX II snap-in calls, written from those calls. The console itself is Host/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("mmc")]

namespace Microsoft.ManagementConsole
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInSettingsAttribute : Attribute
    {
        public SnapInSettingsAttribute(string guid)
        {
            Guid = new Guid(guid);
        }

        public Guid Guid { get; private set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Vendor { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInAboutAttribute : Attribute
    {
        public int DisplayNameId { get; set; }
        public int VendorId { get; set; }
        public int IconId { get; set; }
        public int DescriptionId { get; set; }
        public int VersionId { get; set; }
        public int LargeFolderBitmapId { get; set; }
        public int SmallFolderBitmapId { get; set; }
        public int SmallFolderSelectedBitmapId { get; set; }
        public bool ApplicationBaseRelative { get; set; }
        public string LibraryFileName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInHelpTopicAttribute : Attribute
    {
        public SnapInHelpTopicAttribute(string helpTopic)
        {
            HelpTopic = helpTopic;
        }

        public string HelpTopic { get; private set; }
        public bool ApplicationBaseRelative { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInLinkedHelpTopicAttribute : Attribute
    {
        public SnapInLinkedHelpTopicAttribute(string helpTopic)
        {
            HelpTopic = helpTopic;
        }

        public string HelpTopic { get; private set; }
        public bool ApplicationBaseRelative { get; set; }
    }

    /// <summary>A snap-in: its tree of scope nodes and their images. The console creates it.</summary>
    public class SnapIn
    {
        private ScopeNode rootNode;

        // Set by the console: the window whose thread the snap-in runs on, and what shows in its status line.
        internal ISynchronizeInvoke Console;
        internal System.Action<string> StatusLine;

        // Raised when a node's children or actions change, for the console to show them again.
        internal event System.Action<ScopeNode> NodeChanged;

        public SnapIn()
        {
            SmallImages = new SnapInImageList(16);
            LargeImages = new SnapInImageList(32);
        }

        public ScopeNode RootNode
        {
            get { return rootNode; }
            set
            {
                rootNode = value;
                value.RootOf = this;
            }
        }

        public SnapInImageList SmallImages { get; private set; }
        public SnapInImageList LargeImages { get; private set; }

        private bool shutDown;

        /// <summary>
        /// Runs the delegate on the console's thread. Once the console has shut the snap-in down it is
        /// refused, also while it waits for the console's thread (which may wait for the caller then).
        /// </summary>
        public object Invoke(Delegate method, params object[] args)
        {
            if (shutDown)
                throw new InvalidOperationException("The console has shut the snap-in down.");
            if (Console == null || !Console.InvokeRequired)
                return method.DynamicInvoke(args);
            Func<object> call = () => shutDown ? null : method.DynamicInvoke(args);
            IAsyncResult result = Console.BeginInvoke(call, null);
            while (!result.AsyncWaitHandle.WaitOne(100))
                if (shutDown)
                    throw new InvalidOperationException("The console has shut the snap-in down.");
            return Console.EndInvoke(result);
        }

        protected virtual void OnShutdown(AsyncStatus status)
        {
        }

        internal void Shutdown(AsyncStatus status)
        {
            shutDown = true;
            OnShutdown(status);
        }

        internal void Changed(ScopeNode node)
        {
            if (NodeChanged != null)
                NodeChanged(node);
        }
    }

    public class SnapInImageList
    {
        internal readonly ImageList Images = new ImageList();

        internal SnapInImageList(int size)
        {
            Images.ColorDepth = ColorDepth.Depth24Bit;
            Images.ImageSize = new Size(size, size);
        }

        public Color TransparentColor
        {
            get { return Images.TransparentColor; }
            set { Images.TransparentColor = value; }
        }

        /// <summary>Adds the square images that the strip holds side by side.</summary>
        public void AddStrip(Bitmap strip)
        {
            Images.Images.AddStrip(strip);
        }
    }

    /// <summary>A node of the console's tree.</summary>
    public class ScopeNode
    {
        internal SnapIn RootOf;

        public ScopeNode()
        {
            Children = new ScopeNodeCollection(this);
            ViewDescriptions = new ViewDescriptionCollection();
            ActionsPaneItems = new ActionsPaneItemCollection(this);
        }

        public string DisplayName { get; set; }
        public int ImageIndex { get; set; }
        public int SelectedImageIndex { get; set; }
        public string HelpTopic { get; set; }
        public ScopeNodeCollection Children { get; private set; }
        public ScopeNode Parent { get; internal set; }
        public ViewDescriptionCollection ViewDescriptions { get; private set; }
        public ActionsPaneItemCollection ActionsPaneItems { get; private set; }

        public SnapIn SnapIn
        {
            get { return Parent != null ? Parent.SnapIn : RootOf; }
        }

        protected virtual void OnAction(Action action, AsyncStatus status)
        {
        }

        internal void DoAction(Action action, AsyncStatus status)
        {
            OnAction(action, status);
        }

        internal void Changed()
        {
            if (SnapIn != null)
                SnapIn.Changed(this);
        }
    }

    public class ScopeNodeCollection : IEnumerable<ScopeNode>
    {
        private readonly ScopeNode owner;
        private readonly List<ScopeNode> nodes = new List<ScopeNode>();

        internal ScopeNodeCollection(ScopeNode owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public ScopeNode this[int index]
        {
            get { return nodes[index]; }
        }

        public void Add(ScopeNode node)
        {
            node.Parent = owner;
            nodes.Add(node);
            owner.Changed();
        }

        public void Remove(ScopeNode node)
        {
            if (nodes.Remove(node))
            {
                owner.Changed();
                node.Parent = null;
            }
        }

        public IEnumerator<ScopeNode> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>An action of a node's actions pane; the console hands it to the node's OnAction.</summary>
    public class Action
    {
        public Action(string displayName, string description, int imageIndex, object tag)
        {
            DisplayName = displayName;
            Description = description;
            ImageIndex = imageIndex;
            Tag = tag;
        }

        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }
    }

    public class ActionsPaneItemCollection : IEnumerable<Action>
    {
        private readonly ScopeNode owner;
        private readonly List<Action> actions = new List<Action>();

        internal ActionsPaneItemCollection(ScopeNode owner)
        {
            this.owner = owner;
        }

        public void Add(Action action)
        {
            actions.Add(action);
            owner.Changed();
        }

        public void Clear()
        {
            actions.Clear();
            owner.Changed();
        }

        public IEnumerator<Action> GetEnumerator()
        {
            return actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class ViewDescription
    {
        public string DisplayName { get; set; }
        public Type ViewType { get; set; }
    }

    /// <summary>A view that shows a Windows Forms control (ControlType) through a FormView (ViewType).</summary>
    public class FormViewDescription : ViewDescription
    {
        public Type ControlType { get; set; }
    }

    public class ViewDescriptionCollection : IEnumerable<ViewDescription>
    {
        private readonly List<ViewDescription> descriptions = new List<ViewDescription>();

        public int DefaultIndex { get; set; }

        public int Count
        {
            get { return descriptions.Count; }
        }

        public ViewDescription this[int index]
        {
            get { return descriptions[index]; }
        }

        public void Add(ViewDescription description)
        {
            descriptions.Add(description);
        }

        public IEnumerator<ViewDescription> GetEnumerator()
        {
            return descriptions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The view that the console creates for a selected node, with its control.</summary>
    public class FormView
    {
        public Control Control { get; internal set; }
        public ScopeNode ScopeNode { get; internal set; }

        protected virtual void OnInitialize(AsyncStatus status)
        {
        }

        // Called for an action on a selected result item: this console shows no result items.
        protected virtual void OnSelectionAction(Action action, AsyncStatus status)
        {
        }

        internal void Initialize(AsyncStatus status)
        {
            OnInitialize(status);
        }
    }

    public interface IFormViewControl
    {
        void Initialize(FormView view);
    }

    /// <summary>The progress of an action, shown in the console's status line.</summary>
    public class AsyncStatus
    {
        internal System.Action<string> StatusLine;

        /// <summary>
        /// The counts are ignored here and only statusText reaches the status line, while MMC also
        /// uses workProcessed and totalWork to show how far the action has got.
        /// </summary>
        public void ReportProgress(int workProcessed, int totalWork, string statusText)
        {
            Show(statusText);
        }

        public void Complete(string statusText, bool succeeded)
        {
            Show(statusText);
        }

        private void Show(string text)
        {
            if (StatusLine != null)
                StatusLine(text);
        }
    }

    /// <summary>A status that the snap-in starts itself, for work that no console action began.</summary>
    public class CustomStatus : AsyncStatus
    {
        public void Start(ScopeNode node)
        {
            StatusLine = node.SnapIn != null ? node.SnapIn.StatusLine : null;
        }
    }
}
