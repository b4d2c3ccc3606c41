/*
 * Two client socket types that send protocol commands through state inherited from
 * ClientBaseSocket. Each call clears m_outgoingDataAssembler, adds a request and a command key,
 * and sends it with an optional payload. Where a reply is read, the call returns CheckErrorCode.
 * ClientControlSocket uses the Learn flag to fetch the test list and to send a payload whose reply
 * is decoded as UTF-8. ClientSQLSocket uses the SQL flag to execute an upload, send data chunks
 * and send an end marker. Exceptions are caught, their message is kept in m_errorString, and false
 * is returned.
 */
using System;
using System.Text;
using AsyncSocketServer;
using MineVo.SyncSocketProtocolCore;

namespace MineVo.SyncSocketProtocol
{
    class ClientControlSocket : ClientBaseSocket
    {
        public ClientControlSocket()
        {
            // Selects this instance's protocol; ClientSQLSocket sets SQL instead.
            m_protocolFlag = ProtocolFlag.Learn;
        }
        public bool DoTestList(int user_id, out byte[] buffer, out int offset, out int size)
        {
            try {
                // Clearing first keeps keys from an earlier call from being sent again with this
                // request.
                m_outgoingDataAssembler.Clear();
                m_outgoingDataAssembler.AddRequest();
                m_outgoingDataAssembler.AddCommand(ProtocolKey.TestList);

                m_outgoingDataAssembler.AddValue(ProtocolKey.UserId, user_id);
                SendCommand();
                // The out values from RecvCommand are kept even when CheckErrorCode reports
                // failure; only an exception resets them to null and zero.
                if (RecvCommand(out buffer, out offset, out size)) {
                    return CheckErrorCode();
                }
                return false;
            } catch (Exception e) {
                m_errorString = e.Message;
                buffer = null;
                offset = 0;
                size = 0;
                return false;
            }
        }

        public bool DoData(byte[] buffer, int offset, int count, out string tmpStr)
        {
            try {
                m_outgoingDataAssembler.Clear();
                m_outgoingDataAssembler.AddRequest();
                m_outgoingDataAssembler.AddCommand(ProtocolKey.SQLOpen);
                SendCommand(buffer, offset, count);

                // Returns true whenever sending, receiving and UTF-8 decoding finish without an
                // exception, and the reply's error code is not consulted.
                RecvCommand(out byte[] responsebuffer, out int responsebufoffset, out int responsebufsize);
                tmpStr = Encoding.UTF8.GetString(responsebuffer, responsebufoffset, responsebufsize);
                return true;
            } catch (Exception e) {
                m_errorString = e.Message;
                tmpStr = string.Empty;
                return false;
            }
        }
    }

    class ClientSQLSocket : ClientBaseSocket
    {
        public ClientSQLSocket()
        {
            m_protocolFlag = ProtocolFlag.SQL;
        }
        public bool DoUpload(byte[] buffer, int offset, int size, out byte[] outbuffer, out int outoffset, out int outsize)
        {
            try {
                m_outgoingDataAssembler.Clear();
                m_outgoingDataAssembler.AddRequest();
                m_outgoingDataAssembler.AddCommand(ProtocolKey.SQLExec);
                SendCommand(buffer, offset, size);
                // The reply buffer is returned through the out parameters, and success also
                // requires the error-code check to pass.
                if (RecvCommand(out outbuffer, out outoffset, out outsize)) {
                    return CheckErrorCode();
                }
                return false;
            } catch (Exception e) {
                m_errorString = e.Message;
                outbuffer = null;
                outoffset = 0;
                outsize = 0;
                return false;
            }
        }

        /// <summary>
        /// No reply is read for a data chunk, so true means only that sending did not throw.
        /// </summary>
        public bool DoData(byte[] buffer, int offset, int count)
        {
            try {
                m_outgoingDataAssembler.Clear();
                m_outgoingDataAssembler.AddRequest();

                m_outgoingDataAssembler.AddCommand(ProtocolKey.Data);
                SendCommand(buffer, offset, count);
                return true;
            } catch (Exception e) {
                m_errorString = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Only the Eof command key is sent, with no payload, and the reply's error-code check
        /// decides the result.
        /// </summary>
        public bool DoEof(long fileSize)
        {
            try {
                m_outgoingDataAssembler.Clear();
                m_outgoingDataAssembler.AddRequest();

                m_outgoingDataAssembler.AddCommand(ProtocolKey.Eof);
                SendCommand();
                if (RecvCommand()) {
                    return CheckErrorCode();
                }
                return false;
            } catch (Exception e) {
                m_errorString = e.Message;
                return false;
            }
        }
    }
}
