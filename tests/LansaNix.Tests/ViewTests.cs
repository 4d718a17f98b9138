/*
 * Exercises View through NativeStandIn, where each test opens the createlobby page in a new
 * context and then checks the results. Creating and loading happen only on Update. A page call
 * reaches a delegate bound with BindCall, with its JSON arguments mapped to parameters. A throwing
 * handler is reported back to the page as -1. Bindings are released when another page loads.
 * TriggerEvent delivers its arguments to the page as one JSON array.
 */
using System;
using System.Collections.Generic;
using LansaNix;
using LansaNix.Binding;
using Xunit;

namespace LansaNix.Tests
{
    public class ViewTests
    {
        const string Page = "coui://uiresources/MarsGameUI/createlobby.html";

        /// <summary>
        /// Every field of Row appears in the event payload, keyed by its name in declaration order:
        /// title, count, on, ids.
        /// </summary>
        [SolrovioType(PropertyBindingFlags.All)]
        struct Row
        {
            public string title;
            public int count;
            public bool on;
            public List<int> ids;
        }

        [Fact]
        public void ViewIsCreatedAndLoadsItsPageOnUpdate()
        {
            ViewContext context = NativeStandIn.Factory().CreateViewContext();
            using ViewListener listener = new ViewListener();
            List<string> told = new List<string>();
            View view = null;
            listener.ViewCreated += created => { view = created; told.Add("created"); };
            listener.StartLoading += () => told.Add("start");
            listener.ReadyForBindings += (frame, path, main) => told.Add("bindings " + path);
            listener.FinishLoad += (frame, path, main, status, headers) => told.Add("finish " + path + " " + status);
            using (ViewInfo info = new ViewInfo { Width = 1280, Height = 720 })
                context.CreateView(info, Page, listener);
            // CreateView only queues the view: no listener event fires until the context runs
            // Update.
            Assert.Empty(told);

            context.Update();

            // One Update delivers all four events in this order: view created, loading started,
            // bindings ready, then load finished with status 200.
            Assert.Equal(new[] { "created", "start", "bindings " + Page, "finish " + Page + " 200" }, told);
            Assert.Equal(1280, view.GetWidth());
            Assert.Equal(Page, view.GetLastLoadedPath());
        }

        [Fact]
        public void PageCallReachesTheBoundMethodWithItsArguments()
        {
            using ViewListener listener = new ViewListener();
            View view = NativeStandIn.Open(Page, listener);
            string text = null, meta = null;
            view.BindCall("submitTextwithMetaData", (Action<string, string>)((t, m) => { text = t; meta = m; }));

            // CallBound returns how many handlers ran, and the two array elements fill the
            // delegate's two string parameters in order.
            Assert.Equal(1, NativeStandIn.LansaNixStub_CallBound(view.GetId(), "submitTextwithMetaData", "[\"Hello\",\"a,b,c\"]"));
            Assert.Equal("Hello", text);
            Assert.Equal("a,b,c", meta);
        }

        [Fact]
        public void FailingBoundMethodIsReportedToThePageAsScriptError()
        {
            using ViewListener listener = new ViewListener();
            View view = NativeStandIn.Open(Page, listener);
            view.BindCall("buttonClick", (Action<string>)(id => throw new InvalidOperationException(id)));

            // The handler's exception does not escape into the test; the call reports it to the
            // page as -1.
            Assert.Equal(-1, NativeStandIn.LansaNixStub_CallBound(view.GetId(), "buttonClick", "[\"Start\"]"));
        }

        [Fact]
        public void BindingsAreReleasedWhenTheNextPageLoads()
        {
            using ViewListener listener = new ViewListener();
            View view = NativeStandIn.Open(Page, listener);
            string released = null;
            listener.BindingsReleased += (frame, path, main) => released = path;
            view.BindCall("guiLoaded", (Action)(() => { }));

            // The new load is processed by the next Update, which raises BindingsReleased with the
            // path of the page being left.
            view.Load("coui://uiresources/MarsGameUI/gameStarting.html");
            view.GetContext().Update();

            Assert.Equal(Page, released);
            // After the release, guiLoaded has no handler, so the page's call runs nothing and
            // returns 0.
            Assert.Equal(0, NativeStandIn.LansaNixStub_CallBound(view.GetId(), "guiLoaded", "[]"));
        }

        [Fact]
        public void TriggerEventCarriesItsPayloadToThePage()
        {
            using ViewListener listener = new ViewListener();
            View view = NativeStandIn.Open(Page, listener);

            // The struct becomes one JSON object, with the quotes inside title escaped, followed
            // by the string argument as a second element.
            view.TriggerEvent("updateRow", new Row { title = "Mine \"A\"", count = 3, on = true, ids = new List<int> { 4, 5 } }, "GameClient.Row");
            view.TriggerEvent("closePopup");

            Assert.Equal("[{\"title\":\"Mine \\\"A\\\"\",\"count\":3,\"on\":true,\"ids\":[4,5]},\"GameClient.Row\"]",
                NativeStandIn.LansaNixStub_LastEvent(view.GetId(), "updateRow"));
            // An event triggered without arguments reaches the page as an empty array.
            Assert.Equal("[]", NativeStandIn.LansaNixStub_LastEvent(view.GetId(), "closePopup"));
        }
    }
}
