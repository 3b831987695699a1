/// <summary>
/// Dữ liệu level đọc từ file .txt dạng JSON
/// </summary>
public class LevelData
{
    /// <summary>
    /// ID level 
    /// </summary>
    public int id;
    /// <summary>
    /// Mô tả thông tin
    /// </summary>
    public string description;
    /// <summary>
    /// Tiền đầu game
    /// </summary>
    public int cost;
    /// <summary>
    /// Số mạng của bạn đầu game
    /// </summary>
    public int life;
    /// <summary>
    /// 0: Wave Mode
    /// 1: Timer Mode
    /// </summary>
    public int mode;
    /// <summary>
    /// Thời gian ván đấu (- mode 1 on)
    /// </summary>
    public int time;
    /// <summary>
    /// Số kill yêu cầu (- mode 1 on)
    /// </summary>
    public int kill;
    /// <summary>
    /// Tên map đang dùng chơi
    /// </summary>
    public string map_name;
    /// <summary>
    /// Loại nhạc đang chạy trong map
    /// </summary>
    public int sound_type;
    /// <summary>
    /// Số lượng các Wave chạy các troops
    /// </summary>
    public Wave[] waves;

    /// <summary>
    /// One spawn group: number enemies of the named type; the first spawns at time_start, and each
    /// later one time_loop seconds after the previous.
    /// </summary>
    public class Troop
    {
        ///  <summary>
        /// Tên của troop chạy
        /// </summary>
        public string name;
        /// <summary>
        /// Time respawn tiếp theo
        /// </summary>
        public float time_loop;
        ///  <summary>
        /// Time spawn lần đầu
        ///  </summary>
        public float time_start;
        /// <summary>
        /// Số lượng troop chạy
        /// </summary>
        public int number;
        /// <summary>
        /// Đường đi tương ứng
        ///  </summary>
        public string path;
    }

    /// <summary>
    /// A wave starts only once all of its troops are spawned and no tagged enemy is left alive.
    /// </summary>
    public class Wave
    {
        /// <summary>
        /// ID wave cho game
        /// </summary>
        public int id;
        /// <summary>
        /// Data cho 1 wave sẽ chạy các troop tương ứng
        /// 1 wave có nhiều troops
        /// </summary>
        public Troop[] troops;
    }
}
