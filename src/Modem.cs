/*
 * Builds a plain-text command that sets a modem's channel and checks the modem's reply to it. The
 * channel is held in one field, which the constructors or SetChannel fill; SetChannelRequest
 * writes it into the request and ResponseIsOk expects the reply to echo it. So set the channel
 * first, then build the request, then check the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace F1F2DirectConnection
{
    public class Modem
    {
        /// <summary>
        /// Channel to request; it defaults to 0 and is the value the reply must echo.
        /// </summary>
        private UInt16 Channel;

        public Modem()
        {
            Channel = 0;
        }

        public Modem(UInt16 channel)
        {
            Channel = channel;
        }

        public void SetChannel(UInt16 channel)
        {
            Channel = channel;
        }

        public string SetChannelRequest()
        {
            string command = "set"; //set, ack, req, get, readlist
            string address = "local";
            var Request = new StringBuilder();
 
            // For channel 5 the text so far is "<pswd=MODEM_PASSWORD addr=local cmd=set ch=5 "
            // with a trailing space.
            Request.Append(string.Format("<pswd=MODEM_PASSWORD addr={0} cmd={1} ch={2} ", address, command, Channel));
 
            byte[] data = Encoding.ASCII.GetBytes(Request.ToString());
            // The checksum covers the ASCII bytes of everything before "crc=", including that
            // trailing space.
            UInt16 crc = Module.ModbusCrc16(data, (UInt16)data.Length);
            // The checksum is written in lowercase hex without zero padding, and the closing ">"
            // ends the message.
            Request.Append(string.Format("crc={0:x}>", crc));
            return Request.ToString();
        }

        public Boolean ResponseIsOk(string responseString)
        {
            int r = -1, channel = -1;
            int startIndex, endIndex, length;
            string foundAddress;
            var ResponseDictionary = new Dictionary<string, string>();

            if (!responseString.Contains('<') && !responseString.Contains('>'))
                return false;

            //檢查結束括號是否有在開頭括號之後
            startIndex = responseString.IndexOf('<');
            endIndex = responseString.IndexOf('>');
            length = endIndex - startIndex;

            // Only the first "<" and the first ">" are used, and the text strictly between them is
            // parsed.
            if (startIndex < 0 || endIndex < 0 || endIndex < startIndex || length > responseString.Length || length < 0)
                return false;

            //切開開括號 "<" 到閉括號 ">" 中間的字串，並以 " " 為分隔符號切成多份 "html=el" 
            //再以 "=" 為分隔符號切成多份 ['html', 'el']，取 'html' 當 key，'el' 當 value 加入字典
            responseString = responseString.Substring(startIndex + 1, length - 1);

            if (responseString == null)
                return false;

            // Tokens are split on single spaces and tokens without "=" are skipped; for "a=b=c"
            // only "a" and "b" are kept.
            var strList = responseString.Split(' ');
            foreach (string line in strList)
            {
                if (line.Contains('='))
                {
                    var pairList = line.Split('=');
                    // If a key repeats, the first value is kept.
                    if (!ResponseDictionary.ContainsKey(pairList[0]))
                        ResponseDictionary.Add(pairList[0], pairList[1]);
                }
            }

            //確認字典
            if (!(ResponseDictionary.ContainsKey("r") && ResponseDictionary.ContainsKey("ch") && ResponseDictionary.ContainsKey("addr")))
                return false;
            //檢查是否r=0
            if (!Int32.TryParse(ResponseDictionary["r"], out r))
                return false;
            // A reply counts as successful only when r is 0, for example "<r=0 addr=local ch=5>".
            if (r != 0)
                return false;

            //檢查是否為設定命令的回應
            if (!Int32.TryParse(ResponseDictionary["ch"], out channel))
                return false;
            // The echoed channel must equal the current Channel field.
            if (!(Channel == channel))
                return false;

            foundAddress = ResponseDictionary["addr"];
            if (foundAddress != "local")
                return false;

            return true;
        }

        /// <summary>
        /// True when the text contains both "&lt;" and "&gt;", in any order.
        /// </summary>
        private bool CorrectMessage(string message)
        {
            return message.Contains('<') && message.Contains('>');
        }
    }
}
