/*
 * Checks the GeneralAlgorithmPlatform library from outside. A Scheduler runs RecordingTask
 * instances phase by phase over one shared Context, and ShapeStruct is converted to a shape
 * collection. An ImagePixel is formatted, and DelegateCommand consults its predicate. The internal
 * FlowController is driven through the reflective Flow wrapper, once under HoldingScheduler to
 * control when its task begins. The last test runs the example program in a separate Mono process
 * via Program.Run, and the assembly attribute below turns off parallel runs for every test class
 * in this assembly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneralAlgorithmPlatform;
using GeneralAlgorithmPlatform.Data.Shapes;
using GeneralAlgorithmPlatform.DesignPattern.MVVM;
using GeneralAlgorithmPlatform.Exceptions;
using Xunit;
using ThreadingTask = System.Threading.Tasks.Task;

// Module1's state, the device library and the X display are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GeneralAlgorithmPlatformTests
    {
        /// <summary>
        /// Execute logs what the previous task left in the context before overwriting it, so the
        /// log proves both the order of calls and that the context is shared.
        /// </summary>
        private class RecordingTask : GeneralAlgorithmPlatform.Task
        {
            private readonly string name;
            private readonly List<string> log;

            public RecordingTask(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public override void Initialize(Context context) { log.Add("Initialize " + name); }

            public override void Execute(Context context)
            {
                // A key never set reads as null rather than throwing, which is why the first task
                // logs "nothing".
                log.Add("Execute " + name + " saw " + (context["value"] ?? "nothing"));
                context["value"] = name;
            }

            public override void Terminate(Context context) { log.Add("Terminate " + name); }
        }

        [Fact]
        public void SchedulerRunsEachPhaseForAllTasksInOrderOverOneContext()
        {
            var log = new List<string>();
            var scheduler = new Scheduler(new List<GeneralAlgorithmPlatform.Task> { new RecordingTask("A", log), new RecordingTask("B", log) });

            scheduler.Initialize();
            scheduler.Execute();
            scheduler.Terminate();

            // All Initialize calls come first, then all Execute calls, then all Terminate calls,
            // each in list order; B seeing A and the final value B show that one Context reaches
            // both tasks.
            Assert.Equal(new[] { "Initialize A", "Initialize B", "Execute A saw nothing", "Execute B saw A", "Terminate A", "Terminate B" }, log);
            Assert.Equal("B", scheduler.Context["value"]);
        }

        [Fact]
        public void SchedulerRefusesNullTasksAndContextRefusesNullKeys()
        {
            // The casts pick between the single-task and list constructors, which a bare null
            // could not.
            Assert.Throws<GapTaskPoolNullException>(() => new Scheduler((GeneralAlgorithmPlatform.Task)null));
            Assert.Throws<GapTaskPoolNullException>(() => new Scheduler((List<GeneralAlgorithmPlatform.Task>)null));

            var context = new Context();
            Assert.Throws<GapContextKeyNullException>(() => context[null] = 1);
            // Unlike a missing key, which reads as null, a null key throws on reading as well as
            // on writing.
            Assert.Throws<GapContextKeyNullException>(() => context[null]);
        }

        [Fact]
        public void DisposeClearsTheContext()
        {
            var scheduler = new Scheduler(new RecordingTask("A", new List<string>()));
            scheduler.Execute();

            scheduler.Dispose();

            // Execute stored "A" under value; after Dispose the same key reads as null again.
            Assert.Null(scheduler.Context["value"]);
        }

        [Fact]
        public void ToShapeCollectionCopiesOnlyTheCountedEntriesOfEachKind()
        {
            var shapes = new ShapeStruct
            {
                Points = new PointStruct[128],
                Lines = new LineStruct[128],
                Circles = new CircleStruct[128],
                Polygons = new PolygonStruct[128]
            };
            shapes.Points[0] = new PointStruct { X = 1, Y = 2, Color = ColorCode.Red, Thickness = 3 };
            shapes.Points[1] = new PointStruct { X = 9 };
            // Only the counts decide what is copied: Points[1] is filled but NumberOfPoints is 1,
            // so the second point comes out null, while Circles[1] is counted and its radius of 10
            // comes through.
            shapes.NumberOfPoints = 1;
            shapes.Lines[0] = new LineStruct { StartPoint = new PointStruct { X = 4 }, EndPoint = new PointStruct { Y = 5 }, Color = ColorCode.Blue, Thickness = 6 };
            shapes.NumberOfLines = 1;
            shapes.Circles[0] = new CircleStruct { Center = new PointStruct { X = 7, Y = 8 }, Radius = 9, Fill = ColorCode.Lime, Border = ColorCode.Black, BorderThickness = 2 };
            shapes.Circles[1] = new CircleStruct { Radius = 10 };
            shapes.NumberOfCircles = 2;
            // The Points array has 64 entries but NumberOfSides is 3, so the copy keeps Points[0]
            // to Points[2]; the uncounted second polygon comes out null.
            shapes.Polygons[0] = new PolygonStruct { Points = new PointStruct[64], NumberOfSides = 3, Fill = ColorCode.Gold };
            shapes.Polygons[0].Points[2] = new PointStruct { X = 11, Y = 12 };
            shapes.Polygons[1] = new PolygonStruct { Points = new PointStruct[64], NumberOfSides = 4 };
            shapes.NumberOfPolygons = 1;

            var collection = shapes.ToShapeCollection();

            Assert.Equal(1, collection.NumberOfPoints);
            Assert.Equal(ColorCode.Red, collection.Points[0].Color);
            Assert.Equal(3, collection.Points[0].Thickness);
            Assert.Null(collection.Points[1]);
            Assert.Equal(4, collection.Lines[0].StartPoint.X);
            Assert.Equal(5, collection.Lines[0].EndPoint.Y);
            Assert.Equal(6, collection.Lines[0].Thickness);
            Assert.Equal(2, collection.NumberOfCircles);
            Assert.Equal(8, collection.Circles[0].Center.Y);
            Assert.Equal(ColorCode.Lime, collection.Circles[0].Fill);
            Assert.Equal(10, collection.Circles[1].Radius);
            Assert.Null(collection.Circles[2]);
            Assert.Equal(1, collection.NumberOfPolygons);
            Assert.Equal(3, collection.Polygons[0].Points.Length);
            Assert.Equal(12, collection.Polygons[0].Points[2].Y);
            Assert.Equal(ColorCode.Gold, collection.Polygons[0].Fill);
            Assert.Null(collection.Polygons[1]);
        }

        [Fact]
        public void APixelShowsItsColourValuesInPixelInfo()
        {
            // Each channel is padded to three characters and separated by a comma and space: 255,
            // 0 and 10 become "255", "  0" and " 10".
            Assert.Equal("(255,   0,  10)", new GeneralAlgorithmPlatform.Template.ImageTemplate.ImagePixel(255, 0, 10).ToString());
        }

        [Fact]
        public void DelegateCommandAsksThePredicateOnlyWhenThereIsOne()
        {
            string executed = null;
            var always = new DelegateCommand<string>(s => executed = s);
            var onlyGo = new DelegateCommand<string>(s => { }, s => s == "go");

            always.Execute("run");

            Assert.Equal("run", executed);
            // With no predicate, CanExecute returns true for any argument.
            Assert.True(always.CanExecute("anything"));
            Assert.True(onlyGo.CanExecute("go"));
            Assert.False(onlyGo.CanExecute("stop"));
        }

        /// <summary>
        /// FlowController is internal, and Mono aborts when it checks this assembly's friends
        /// against the library (its ThemeInfo attribute needs WPF), so it is reached by reflection.
        /// </summary>
        private class Flow
        {
            private readonly object controller;

            public Flow(Func<bool> start, Action stop, Action process)
            {
                // GetType returns null if the name does not match, and Activator then throws; the
                // three delegates must fit a public constructor taking start, stop and process in
                // that order.
                var type = typeof(Scheduler).Assembly.GetType("GeneralAlgorithmPlatform.DesignPattern.MVVM.FlowController");
                controller = Activator.CreateInstance(type, start, stop, process);
            }

            public bool Start() { return (bool)Call("Start"); }
            public void Stop(bool cancelled) { Call("Stop", cancelled); }
            public bool IsCancelled() { return (bool)Call("IsCancelled"); }

            private object Call(string name, params object[] arguments)
            {
                // GetMethod finds public methods by name only, so an overloaded name throws;
                // exceptions raised inside arrive wrapped in TargetInvocationException.
                return controller.GetType().GetMethod(name).Invoke(controller, arguments);
            }
        }

        [Fact]
        public void FlowControllerRunsProcessBetweenStartAndStop()
        {
            var stopped = 0;
            var processing = new ManualResetEventSlim();
            // Declared before the lambda so the process delegate can read it; it is assigned
            // before Start runs the process.
            Flow controller = null;
            controller = new Flow(() => true, () => stopped++, () =>
            {
                processing.Set();
                // The process signals that it has begun, then spins until the controller reports
                // cancellation, so only Stop can end it.
                while (!controller.IsCancelled()) { Thread.Sleep(1); }
            });

            Assert.False(controller.IsCancelled());
            Assert.True(controller.Start());
            Assert.True(processing.Wait(5000));

            controller.Stop(false);

            Assert.True(controller.IsCancelled());
            Assert.Equal(1, stopped);
        }

        [Fact]
        public void FlowControllerDoesNotRunProcessWhenStartFailsAndSkipsCancelWhenCancelled()
        {
            var processed = 0;
            var stopped = 0;
            // Start returns false when the start delegate does, and the process is not run;
            // Stop(true) still calls stop, which is why stopped reaches 2 across both controllers.
            var refused = new Flow(() => false, () => stopped++, () => processed++);

            Assert.False(refused.Start());
            refused.Stop(true);

            var started = new Flow(() => true, () => stopped++, () => processed++);
            Assert.True(started.Start());
            started.Stop(true);

            // Stop(true) leaves IsCancelled false; Start does not wait for the process, so
            // SpinUntil waits for its single run.
            Assert.False(started.IsCancelled());
            Assert.Equal(2, stopped);
            SpinWait.SpinUntil(() => processed == 1, 5000);
            Assert.Equal(1, processed);
        }

        /// <summary>
        /// Begins each task queued on it only once beginWhen holds; runs a task inline at once.
        /// </summary>
        private class HoldingScheduler : TaskScheduler
        {
            private readonly Func<bool> beginWhen;

            public HoldingScheduler(Func<bool> beginWhen) { this.beginWhen = beginWhen; }

            protected override void QueueTask(ThreadingTask task)
            {
                // The queued task waits on a pool thread until beginWhen holds, for at most five
                // seconds, then goes to TryExecuteTask either way, which does not run a task
                // already cancelled.
                ThreadPool.QueueUserWorkItem(state => { SpinWait.SpinUntil(beginWhen, 5000); TryExecuteTask(task); });
            }

            /// <summary>
            /// Inline execution always proceeds, so RunSynchronously runs the outer task on the
            /// test thread with this scheduler as the current one.
            /// </summary>
            protected override bool TryExecuteTaskInline(ThreadingTask task, bool taskWasPreviouslyQueued) { return TryExecuteTask(task); }
            protected override IEnumerable<ThreadingTask> GetScheduledTasks() { return null; }
        }

        [Fact]
        public void FlowControllerStoppedBeforeItsTaskBeginsStillStops()
        {
            var processed = 0;
            var stopped = 0;
            var controller = new Flow(() => true, () => stopped++, () => processed++);

            // Start queues the process task on the scheduler that it runs on, which holds it back
            // until Stop has cancelled it.
            new ThreadingTask(() => { controller.Start(); controller.Stop(false); }).RunSynchronously(new HoldingScheduler(controller.IsCancelled));

            Assert.Equal(1, stopped);
            Assert.Equal(0, processed);
        }

        [Fact]
        public void TheExampleRunsTheSchedulerAndConvertsTheShapes()
        {
            string output;

            Assert.Equal(0, Program.Run("GeneralAlgorithmPlatform.Example.exe", out output));
            // The example must exit with 0, print the total 21 doubled to 42, and count one point
            // and one line.
            Assert.Contains("Doubler saw total 21 and left result 42", output);
            Assert.Contains("Shapes: 1 point(s), 1 line(s), 0 circle(s), 0 polygon(s)", output);
        }
    }
}
