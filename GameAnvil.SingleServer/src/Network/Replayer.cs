/*
 * Pairs one Recorder and one Player on the connector's shared event trigger. A recording made
 * between StartRecored and StopRecored becomes the data that Play replays, and Update must be
 * called repeatedly to drive playback.
 */
namespace GameAnvil.Network
{
    public class Replayer
    {
        Recorder recorder;
        Player player;

        HistoryData currentData;

        public Replayer(Connector connector)
        {
            recorder = new Recorder(connector.core.communicator.EventTrigger);
            player = new Player(connector.core.communicator.EventTrigger);
        }

        public void StartRecored(int serviceId, int subID)
        {
            // Clearing first means Play does nothing until StopRecored stores a non-empty
            // recording.
            currentData = null;
            recorder.StartRecord(serviceId, subID);
        }

        public void StopRecored()
        {
            currentData = recorder.StopRecord();
        }

        public float GetElapsedRate()
        {
            return player.GetElapsedRate();
        }

        public void Play()
        {
            if (currentData != null)
                player.Play(currentData);
        }

        public void SetSpeed(float value)
        {
            player.SetPlaySpeed(value);
        }

        public void Update()
        {
            player.Update();
        }
    }
}
