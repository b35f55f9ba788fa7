/*
 * Replays a recorded HistoryData by feeding its packets back through the shared EventProcedure at
 * their recorded time offsets. Play turns off the packet manager's sending and arms the first
 * action. Update must then be called repeatedly: it adds scaled wall-clock time and delivers due
 * actions in order. Stop is reached either explicitly or after the last action, and it turns
 * sending back on.
 */
using System;
using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.Network
{
    internal class Player
    {
        HistoryData historyData;
        double elapsedTimeMS;
        DateTime prevTime;
        Data currentData;
        int playIndex;
        float playSpeed = 1.0f;
        bool isStop = true;

        private EventProcedure EventProcedure;

        public Player(EventProcedure eventProcedure)
        {
            this.EventProcedure = eventProcedure;
        }

        public void Play(HistoryData data)
        {
            // Sending stays off for the whole replay, and only Stop turns it back on.
            EventProcedure.SetPacketManagerSendEnable(false);

            this.historyData = data;
            elapsedTimeMS = 0.0f;
            prevTime = DateTime.UtcNow;
            playIndex = 0;
            currentData = GetNextHistory();

            isStop = false;
        }

        public bool Update()
        {
            if (isStop || currentData == null)
                return false;

            DateTime curTime = DateTime.UtcNow;
            double deltaMS = (curTime - prevTime).TotalMilliseconds;
            // Scaling the real delta warps time. At playSpeed 2, 60 ms of real time adds 120 ms,
            // so an action stamped at 120 ms fires after 60 ms.
            deltaMS *= playSpeed;

            elapsedTimeMS += deltaMS;

            prevTime = curTime;

            // 다음 액선을 넘어감.
            if (elapsedTimeMS >= currentData.elapsedMS)
            {
                // 액션 처리.
                InternalPacket packet = currentData.internalPacket;
                // Only one action is delivered per Update, so several actions that fall due
                // together go out on successive calls.
                EventProcedure.ReceivePacket(packet);

                // 마지막 인덱스를 넘어감.
                currentData = GetNextHistory();
                if(currentData == null)
                    Stop();
            }

            // Returns true only once playback has stopped, including on the call that delivered
            // the final action.
            return isStop;
        }

        public void Stop()
        {
            EventProcedure.SetPacketManagerSendEnable(true);
            isStop = true;
        }

        public float GetElapsedRate()
        {
            double rate = 0.0;
            if(historyData != null && elapsedTimeMS != 0.0d)
                rate = (elapsedTimeMS / historyData.totalTimeMS);
            
            // Example: 500 ms elapsed of a 2000 ms total gives 0.25. The cap at 1 is needed
            // because elapsed time can pass the last action's offset by up to one Update's delta.
            return (float)Math.Min(rate, 1f);
        }

        public void SetPlaySpeed(float value)
        {
            playSpeed = value;
        }

        Data GetNextHistory()
        {
            // The post-increment moves playIndex on, so each action is returned once; null marks
            // the end of the list.
            if (playIndex < historyData.historyAction.Count)
                return historyData.historyAction[playIndex++];
            else
                return null;
        }
    }
}
