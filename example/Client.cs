using System;
using Agilent.Physics;
using Agilent.SAPhysics.IQPairsStream;
using Stubs;
using Setup = Agilent.SAPhysics.ExternalAmpCorSetup;

namespace Example
{
    /// <summary>
    /// A client of the stand-in server in stubs/: subscribes to every event, runs one acquisition,
    /// one setup start and one sequence preparation, and prints a line for each event received.
    /// Usage: Example.exe [POINTS [CHUNK [float]]]
    /// </summary>
    public class Client : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            int points = args.Length > 0 ? int.Parse(args[0]) : 1000;
            int chunkLength = args.Length > 1 ? int.Parse(args[1]) : 300;
            bool asFloat = args.Length > 2 && args[2] == "float";

            // The server lives in another AppDomain and the client holds a proxy, as with the real
            // server; the client object itself stays here and is called back through a proxy.
            PhysicsServer server = PhysicsServer.CreateInOtherDomain();
            Client client = new Client();
            Guid guid = Guid.NewGuid();

            // The complete shim gets buffer 1, apart from the new-data shim's buffer 0, so the
            // two reassembled arrays do not overwrite each other.
            CompleteEventHandler complete = EventShim1.Create(new CompleteEventHandler(client.OnComplete), 1);
            NewDataEventHandler newData = EventShim1.Create(new NewDataEventHandler(client.OnNewData));
            Setup.CompleteEventHandler setupComplete = Setup.EventShim1.Create(client.OnSetupComplete);
            WaitForTriggerEventHandler waitForTrigger = client.OnWaitForTrigger;
            EventHandler triggered = client.OnTriggered;
            EventHandler physicsDebug = client.OnPhysicsDebug;
            EventHandler sequencePrepared = client.OnSequencePrepared;

            server.AddCompleteEventHandler(complete, guid);
            server.AddNewDataEventHandler(newData, guid);
            server.AddCompleteEventHandler(setupComplete, guid);
            server.AddWaitForTriggerEventHandler(waitForTrigger, guid);
            server.AddTriggeredEventHandler(triggered, guid);
            server.AddPhysicsDebugEventHandler(physicsDebug, guid);
            server.AddSequencePreparedEventHandler(sequencePrepared, guid);

            server.Acquire(points, chunkLength, asFloat);
            server.StartSetup(ExtAmpCorRequestMode.All);
            server.PrepareSequence();

            server.RemoveCompleteEventHandler(complete, guid);
            server.RemoveNewDataEventHandler(newData, guid);
            server.RemoveCompleteEventHandler(setupComplete, guid);
            server.RemoveWaitForTriggerEventHandler(waitForTrigger, guid);
            server.RemoveTriggeredEventHandler(triggered, guid);
            server.RemovePhysicsDebugEventHandler(physicsDebug, guid);
            server.RemoveSequencePreparedEventHandler(sequencePrepared, guid);
        }

        public void OnComplete(object sender, object outputs)
        {
            PrintData("complete", (ICompleteEventArgs)outputs);
        }

        public void OnNewData(object sender, object data)
        {
            PrintData("new data", (ICompleteEventArgs)data);
        }

        public void OnSetupComplete(object sender, object outputs)
        {
            Console.WriteLine("amp-cor setup complete: {0}", outputs);
        }

        public void OnWaitForTrigger(object sender, object outputs)
        {
            Console.WriteLine("waiting for trigger");
        }

        public void OnTriggered(object sender, EventArgs e)
        {
            Console.WriteLine("triggered");
        }

        public void OnPhysicsDebug(object sender, EventArgs e)
        {
            Console.WriteLine("physics debug");
        }

        public void OnSequencePrepared(object sender, EventArgs e)
        {
            Console.WriteLine("sequence prepared");
        }

        private static void PrintData(string name, ICompleteEventArgs args)
        {
            if (args.Data != null)
            {
                Console.WriteLine("{0}: {1} doubles, {2} .. {3}", name, args.Data.Length, args.Data[0], args.Data[args.Data.Length - 1]);
            }
            else
            {
                Console.WriteLine("{0}: {1} floats, {2} .. {3}", name, args.DataFloat.Length, args.DataFloat[0], args.DataFloat[args.DataFloat.Length - 1]);
            }
        }
    }
}
