/*
 * Serializes one outgoing command's data object with GameProtocols and frames it into a single
 * byte array, a 17-byte header followed by the payload, which packageData hands to the socket
 * service.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using game.service.data;
using teltabex.assistants.manager;

namespace game.service.socket
{
    public class SocketSendCommandCell:SocketCommandCell
    {
        private byte[] m_arBytes;
        public SocketSendCommandCell(int cmd,object objData)
        {
            _data = objData;
            command = cmd;
            
            // step - 1 序列化数据，转换成protobuf格式的数据包
            GameProtocols ins = new GameProtocols();
            MemoryStream ms = new MemoryStream();
            ins.Serialize(ms,objData);
            byte[] arBytes = ms.ToArray();

            // step - 2 构造发送的命令包，用于发送
            Int64 lLen = 17 + arBytes.Length;
            //长度为包头+包长度+命令ID+数据包
            m_arBytes = new byte[lLen];

            // Layout: _HEAD_VERSION from offset 0, a zero int at 5, a length at 9 that counts the
            // payload plus the 4-byte command ID, the command ID at 13, and the payload from 17. A
            // 10-byte payload gives a 27-byte package whose length field is 14.
            _HEAD_VERSION.CopyTo(m_arBytes,0);

            _writeIntToBytes(m_arBytes,0,5L);

            _writeIntToBytes(m_arBytes,arBytes.Length + 4,9L);

            _writeIntToBytes(m_arBytes,cmd,13L);

            arBytes.CopyTo(m_arBytes,17);
        }
        public byte[] packageData
        {
            get
            {
                return m_arBytes;
            }
        }

        /// <summary>
        /// Writes the value big-endian into four bytes starting at index, so 0x01020304 becomes 01
        /// 02 03 04.
        /// </summary>
        private void _writeIntToBytes(byte[] bytes,int value,Int64 index)
        {
            bytes[index + 3] = (byte)value;
            bytes[index + 2] = (byte)(value >> 8);
            bytes[index + 1] = (byte)(value >> 16);
            bytes[index] = (byte)(value >> 24);
        }
    }
}
