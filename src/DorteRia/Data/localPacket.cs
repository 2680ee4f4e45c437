/*
 * Packet records are plain public fields: each subclass adds a version and a game or gate id to
 * the shared type string pt, and the game-end record also carries result, score, moves left and
 * stars; localScoreInfo pairs a score with its star points.
 */
namespace DorteRia.Data {
    /// <summary>
    /// The values are explicit numbers, so adding or reordering members keeps existing codes.
    /// </summary>
    public enum PACKET_TYPE_DEFINE { GAMEEND = 1, OPEN_GATE = 13, GAMESTART = 45 }

    // Records of the offline-action queue; JsonFx writes their fields in this order.
    public class localPacket {
        public string pt;
    }

    public class localPacketGamePlay : localPacket {
        public ushort ver;
        public ushort gid;
    }

    public class localPacketGameEnd : localPacket {
        public ushort ver;
        public ushort gid;
        public string result;
        public uint score;
        public ushort remainmoves;
        public int result_reason;
        public ushort star_point;
    }

    public class localPacketOpenGate : localPacket {
        public ushort ver;
        public ushort tid;
    }

    public struct localScoreInfo {
        public int score;
        public int starPoint;

        public localScoreInfo(int score, int starPoint) {
            this.score = score;
            this.starPoint = starPoint;
        }
    }
}
