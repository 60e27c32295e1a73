/*
 * Numbers the network message ids; each ProtoBuf attribute pins a member's wire name and value, so
 * reordering members leaves the encoding unchanged. Ids 1 to 3 are the C2C entries, 50 is C2S_Min
 * and 51 is S2C_Code, and from 101 on each C2S request id is followed by an S2C id one higher with
 * the same suffix.
 */
namespace Proto
{
    [ProtoBuf.ProtoContract(Name = "MsgID")]
    public enum MsgID
    {
        [ProtoBuf.ProtoEnum(Name = "C2C_Connect", Value = 1)]
        C2C_Connect = 1,
        [ProtoBuf.ProtoEnum(Name = "C2C_Disconnect", Value = 2)]
        C2C_Disconnect = 2,
        [ProtoBuf.ProtoEnum(Name = "C2C_HttpData", Value = 3)]
        C2C_HttpData = 3,
        [ProtoBuf.ProtoEnum(Name = "C2S_Min", Value = 50)]
        C2S_Min = 50,
        [ProtoBuf.ProtoEnum(Name = "S2C_Code", Value = 51)]
        S2C_Code = 51,
        [ProtoBuf.ProtoEnum(Name = "C2S_EnterGame", Value = 101)]
        C2S_EnterGame = 101,
        [ProtoBuf.ProtoEnum(Name = "S2C_EnterGame", Value = 102)]
        S2C_EnterGame = 102,
        [ProtoBuf.ProtoEnum(Name = "C2S_CreatePlayer", Value = 103)]
        C2S_CreatePlayer = 103,
        [ProtoBuf.ProtoEnum(Name = "S2C_CreatePlayer", Value = 104)]
        S2C_CreatePlayer = 104,
        [ProtoBuf.ProtoEnum(Name = "C2S_GetPlayerData", Value = 105)]
        C2S_GetPlayerData = 105,
        [ProtoBuf.ProtoEnum(Name = "S2C_GetPlayerData", Value = 106)]
        S2C_GetPlayerData = 106,
        /// <summary>
        /// S2C_KickPlayer has no C2S partner, so after it the request ids turn even: 108 and 110
        /// rather than the odd 101, 103 and 105.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "S2C_KickPlayer", Value = 107)]
        S2C_KickPlayer = 107,
        [ProtoBuf.ProtoEnum(Name = "C2S_HeartBeat", Value = 108)]
        C2S_HeartBeat = 108,
        [ProtoBuf.ProtoEnum(Name = "S2C_HeartBeat", Value = 109)]
        S2C_HeartBeat = 109,
        [ProtoBuf.ProtoEnum(Name = "C2S_GetPayId", Value = 110)]
        C2S_GetPayId = 110,
        [ProtoBuf.ProtoEnum(Name = "S2C_GetPayId", Value = 111)]
        S2C_GetPayId = 111,
    }
}
