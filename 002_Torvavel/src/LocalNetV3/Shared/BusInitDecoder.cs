using System;
using System.Collections.Generic;

namespace Torvavel.LocalNetV3.Shared
{
    public class BusInitDecoder
    {

        public void Reset()
        {
            reset();
        }

        /// <summary>
        /// adds a node at the end of an initialization response messageList. adds a new BusInitResponse to 
        /// the list if necessary
        /// </summary>
        public static void AppendNode(LnMessageList msgs, LnNodeInfo nodeInfo)
        {
            //determine current (last) LnMessage
            LnMessage msg = msgs[msgs.Count - 1];
            
            //sanity check
            if (msg.Data.Count % 2 == 0)
            {
                throw new ArgumentException("Last message in msgs has an error.");
            }

            //check if we have to start a new message
            if (msg.Data.Count == msg.Data.MaxCount - 1)
            {
                //determine next doNr
                msg.Data.Add(new byte[] { 0 }); //add dummy for doNr
                byte doNr = (byte)(msg.Data[0] + 1);

                //prepare and add new LnMessage 
                msg = new LnMessage(
                    msg.Sender,
                    msg.Receiver,
                    msg.MsgId,
                    new byte[] { doNr });
                    msgs.Add(msg);
            }

            msg.Data.Add(new byte[] { nodeInfo.NodeType, nodeInfo.DeviceType });
        }

        /// <summary>
        /// adds a message to the collection. returns true, if msg could successfully be added.
        /// </summary>
        public bool Add(LnMessage msg)
        {
            bool msgAdded = false;

            // A full-length reply carries a trailing doNr after its node pairs, so its node count
            // leaves out both the first and the last byte.
            bool msgIsMaxLength = (msg.Data.Count == msg.Data.MaxCount);

            int msgDoNr = msg.Data[0];
            bool msgHasFirstMsgNr = (msgDoNr == 0x00);

            int nodeItemCount = (msgIsMaxLength) ? msg.Data.Count - 2 : msg.Data.Count - 1; //attention: the first byte is the doNr!
            bool dataIsMod2 = nodeItemCount % 2 == 0;

            bool msgHasExpectedMsgNr = (msgHasFirstMsgNr || msgDoNr == currIndex);
            bool msgHasValidLen = (msgIsMaxLength) ? true : dataIsMod2;

            if (msgHasExpectedMsgNr && msgHasValidLen)
            {
                // A doNr of 0 always restarts collection, even in the middle of a sequence.
                if (msgHasFirstMsgNr)
                {
                    reset();
                }
                //add nodes
                nodes.AddRange(this.GetNodes(msg));

                //check, if there is only one msg
                finished = !msgIsMaxLength;

                //take the msgNr of the last added msg as the expected one for the next msg
                currIndex ++;

                msgAdded = true;
            }

            return msgAdded;
        }

        public bool Finished
        {
            get { return this.finished; }
        }

        public LnNodeInfosCollection Nodes
        {
            get { return this.nodes; }
        }

        private void reset()
        {
            nodes.Clear();
            currIndex = 0;
            finished = false;
        }

        private LnNodeInfosCollection GetNodes(LnMessage msg)
        {
            LnNodeInfosCollection tmpNodes = new LnNodeInfosCollection();

            int dataItem=1; //dataItem 0 is doNr!
            // Stops at whole pairs. For a full reply this leaves out the odd trailing doNr byte.
            while (dataItem + 1 < msg.Data.Count)
            {
                tmpNodes.Add(new LnNodeInfo(msg.Data[dataItem + 0], msg.Data[dataItem + 1]));
                dataItem += 2;
            }

            return tmpNodes;
        }



        private LnNodeInfosCollection nodes = new LnNodeInfosCollection();
        private byte currIndex = 0x00;
        private bool finished = false;
    }
}
