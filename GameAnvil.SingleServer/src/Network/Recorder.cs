/*
 * Captures, with timestamps, the packets that pass through an EventProcedure for one service id
 * and sub id pair, so they can be replayed later. On StartRecord, Recorder subscribes to the
 * procedure's ReceivePacket delegate. It filters and copies each matching packet into a
 * HistoryData. On StopRecord it unsubscribes, then closes the history, or discards it if nothing
 * was caught. HistoryData keeps its actions as millisecond offsets from its own creation, and each
 * Data pairs one offset with one packet.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using System;
using System.Collections.Generic;

namespace GameAnvil.Network
{
    internal class Data
    {
        public double elapsedMS;
        public InternalPacket internalPacket;
        public Data(double elapsed, InternalPacket internalPacket)
        {
            this.elapsedMS = elapsed;
            this.internalPacket = internalPacket;
        }
    }

    internal class HistoryData
    {
        public int serviceId;
        public int subID;
        public List<Data> historyAction;
        public DateTime startTime;
        /// <summary>
        /// Set only by Close, and stays 0 until then.
        /// </summary>
        public double totalTimeMS;

        public HistoryData(int serviceId, int subID)
        {
            this.serviceId = serviceId;
            this.subID = subID;
            startTime = DateTime.UtcNow;
            historyAction = new List<Data>();
        }

        public bool IsEmpty()
        {
            return historyAction.Count == 0;
        }

        public void Push(InternalPacket internalPacket)
        {
            // Offsets are measured from construction. Since StartRecord creates the history, a
            // first packet arriving 250 ms later is stored at 250.
            TimeSpan elapseTime = (DateTime.UtcNow - startTime);
            historyAction.Add(new Data(elapseTime.TotalMilliseconds, internalPacket));
        }

        public void Close()
        {
            int lastIndex = historyAction.Count - 1;
            if (lastIndex >= 0)
            {
                // 종료시간 설정.
                totalTimeMS = historyAction[lastIndex].elapsedMS;
            }
        }
    }

    internal class Recorder
    {
        public HistoryData history;

        private EventProcedure EventProcedure;

        public Recorder(EventProcedure eventProcedure)
        {
            this.EventProcedure = eventProcedure;
        }

        public void StartRecord(int serviceId, int subID)
        {
            history = new HistoryData(serviceId, subID);
            EventProcedure.ReceivePacket += SetRecord;
        }

        bool FilterPacket(InternalPacket internalPacket)
        {
            // A packet is kept only when its header matches both the service id and the sub id
            // given to StartRecord.
            if (internalPacket.getHeader().BaseHeader.ServiceId != history.serviceId)
                return false;

            if (internalPacket.getHeader().BaseHeader.SubId != history.subID)
                return false;

            return true;
        }

        public void SetRecord(InternalPacket internalPacket)
        {
            if (FilterPacket(internalPacket) == false)
                return;

            // 동작 기록중.
            Header clonedHeader = new Header(internalPacket.getHeader().BaseHeader.Clone());
            // A fresh copy of the base header is made and its Seq cleared, so the stored packet
            // does not carry the original sequence value. The body is the same object that
            // getPacket() returned.
            clonedHeader.BaseHeader.Seq = 0;
            InternalPacket clonedInternalPacket = new InternalPacket(clonedHeader, internalPacket.getPacket());
            history.Push(clonedInternalPacket);
        }

        public HistoryData StopRecord()
        {
            EventProcedure.ReceivePacket -= SetRecord;

            // Returns null when nothing matched or StartRecord was never called, so callers must
            // check for null before playback.
            if (history == null || history.IsEmpty())
                history = null;
            else
                history.Close();

            return history;
        }
    }
}
