/*
 * Exercises two framework patterns with small test doubles. Caretaker undo and redo are driven
 * with an originator that holds a single int. ServicesComposite is checked to pass Initialize,
 * Start, Stop and Dispose to each child service, and to re-raise the children's messages with
 * itself as the sender.
 */
using System;
using System.Collections.Generic;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Interfaces;
using ValnoLio.Frameworks.Patterns.Composite;
using ValnoLio.Frameworks.Patterns.Memento;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class PatternsTests
    {
        private class ValueMemento : MementoBase
        {
            public int Value;

            public override bool StateEquals(IMemento targetMemento)
            {
                // Compares by value only; a memento of another type would fail the cast.
                return ((ValueMemento)targetMemento).Value == Value;
            }
        }

        private class ValueOriginator : OriginatorBase
        {
            public int Value;

            public override void SetState(IMemento memento)
            {
                Value = ((ValueMemento)memento).Value;
            }

            protected override IMemento GetMemento()
            {
                // The snapshot is a new object, so later changes to the originator do not alter
                // it.
                return new ValueMemento { Value = Value };
            }
        }

        [Fact]
        public void CaretakerUndoesAndRedoes()
        {
            ValueOriginator originator = new ValueOriginator { Value = 1 };
            Caretaker caretaker = new Caretaker();
            caretaker.CreateMemento(originator);
            originator.Value = 2;
            caretaker.CreateMemento(originator);
            // Saving the same value 2 again leaves the undo count at 2, so the test expects a
            // memento equal to the last one to be skipped.
            caretaker.CreateMemento(originator);
            // Value 3 is never saved explicitly, yet the final Redo restores it, so the test
            // expects the first Undo to keep the current state for redo.
            originator.Value = 3;

            Assert.Equal(2, caretaker.UndoMementos.Count);
            caretaker.Undo();
            Assert.Equal(2, originator.Value);
            caretaker.Undo();
            Assert.Equal(1, originator.Value);
            Assert.False(caretaker.CanUndo);

            caretaker.Redo();
            Assert.Equal(2, originator.Value);
            caretaker.Redo();
            Assert.Equal(3, originator.Value);
            Assert.False(caretaker.CanRedo);
        }

        private class CountingService : IService
        {
            /// <summary>
            /// Counters let the test check that each lifecycle call reached the child exactly once.
            /// </summary>
            public int Initialized, Disposed;

            public event OnMessageHandler OnMessage;

            public string Name { get; set; }

            public bool IsActive { get; private set; }

            public void Initialize() { Initialized++; }

            public void Start()
            {
                IsActive = true;
                // The composite's handler below receives this message with the composite as
                // sender, so the composite must have subscribed by the time Start runs.
                OnMessage(this, new OnMessageEventArgs(Name + " started"));
            }

            public void Stop() { IsActive = false; }

            public void Dispose() { Disposed++; }
        }

        [Fact]
        public void ServicesCompositeRunsServicesAsOne()
        {
            CountingService a = new CountingService { Name = "a" }, b = new CountingService { Name = "b" };
            ServicesComposite composite = new ServicesComposite();
            composite.AddService(a);
            composite.AddService(b);
            List<string> messages = new List<string>();
            composite.OnMessage += (s, e) => { Assert.Same(composite, s); messages.Add(e.Message); };

            composite.Initialize();
            composite.Start();
            Assert.True(composite.IsActive && a.IsActive && b.IsActive);
            // Messages arrive in the order the services were added.
            Assert.Equal(new[] { "a started", "b started" }, messages);
            Assert.True(a.Initialized == 1 && b.Initialized == 1);

            composite.Stop();
            Assert.False(composite.IsActive || a.IsActive || b.IsActive);
            composite.Dispose();
            Assert.True(a.Disposed == 1 && b.Disposed == 1);
        }
    }
}
