/*
 * Resolves a numeric map id to a display name by looking it up in a fixed static table, and falls
 * back to the id wrapped in brackets when the table has no entry for it.
 */
using System.Collections.Generic;

namespace JXAutoUpdate
{
    public class MapHelper
    {
        /// <summary>
        /// Never returns null: a listed id yields its table text, for example 520 gives "Minh
        /// Nguyệt Trấn", while an unlisted id such as 999 gives "[999]", so callers can show the
        /// result directly.
        /// </summary>
        public static string GetMapName(int mapId)
        {
            if (mapNames.TryGetValue(mapId, out var name))
                return name ?? "";
            return $"[{mapId}]";
        }

        /// <summary>
        /// Built with index initializers, which assign through the indexer, so a repeated key would
        /// silently replace the earlier name instead of throwing; each key here appears once. Entry
        /// order does not matter for lookup. As the class's only static field it is initialized
        /// before GetMapName can first read it, and nothing writes to it afterwards.
        /// </summary>
        private static readonly Dictionary<int, string> mapNames = new()
        {
            [520] = "Minh Nguyệt Trấn",
            [21] = "Thanh Thành Sơn",
            [70] = "Vũ Lăng Sơn",
            [90] = "Phục Ngưu Sơn Đông",
            [92] = "Thục Cương Sơn",
            [41] = "Phục Ngưu Sơn Tây",
            [122] = "Hoàng Hà Nguyên Đầu",
            [125] = "Lưu Tiên Động",
            [163] = "Ác Bá Địa Đạo",
            [9] = "Trường Giang Nguyên Đầu",
            [56] = "Hoành Sơn Phái",
            [205] = "Dương Trung Động",
            [319] = "Lâm Du Quan",
            [123] = "Lão Hổ Động",
            [224] = "Sa Mạc Địa Biểu",
            [320] = "Chân Núi Trường Bạch",
            [322] = "Trường Bạch Bắc",
            [321] = "Trường Bạch Nam",
            [75] = "Khỏa Lang Động",
            [93] = "Tiến Cúc Động",
            [53] = "Ba Lăng Huyện",
            [225] = "Sa Mạc 1",
            [226] = "Sa Mạc 2",
            [227] = "Sa Mạc 3",
            [1] = "Phượng Tường",
            [2] = "Hoa Sơn",
            [325] = "BD Tống Kim",
            [380] = "Hoàng Sa Lâm Ngao",
            [78] = "Tương Dương",
            [242] = "Đảo Tẩy Tủy",
            [37] = "Biện Kinh",
            [393] = "Thiên Bảo Khố",
            [337] = "Thuyền PLĐ",
            [480] = "Vượt Ải 1",
            [481] = "Vượt Ải 2",
            [482] = "Vượt Ải 3",
            [594] = "KV Bang 4",
            [593] = "KV Bang 3",
            [595] = "KV Bang 5",
            [590] = "KV Bang 0",
            [591] = "KV Bang 1",
            [592] = "KV Bang 2",
            [396] = "Hội Trường LĐ",
            [397] = "KV Liên Đấu",
            [162] = "Đại Lý",
            [80] = "Dương Châu",
            [7] = "Tần Lăng",
            [8] = "Tần Lăng T.1",
            [4] = "Kim Quang Động",
            [140] = "Dương Vương Động",
            [167] = "Điểm Thương Sơn",
            [83] = "Hỏa Lang Động",
            [26] = "Trúc Tơ Động",
            [42] = "Thiên Tâm Động",
            [120] = "Tường Vân Động T.5",
            [38] = "Thiết Tháp Mê Cung",
            [164] = "Thiên Tâm Tháp T.1",
            [69] = "Thanh Loa Động",
            [14] = "Mãnh Hổ Động",
            [12] = "Hậu Viện Tương Tự",
            [71] = "Bạch Thủy Động",
            [94] = "Linh Cốc Động",
            [206] = "Tần Lăng T.2",
            [10] = "Nhạn Thạch Động",
            [207] = "Tầng Lăng T.3",
            [50] = "Thát Sát Động",
            [203] = "Vô Danh Động",
            [341] = "Mạc Bắc Thảo Nguyên",
            [829] = "Trường Ca Môn",
            [11] = "Thành Đô",
            [969] = "BC BLH",
            [970] = "BC PT",
            [971] = "BC TD",
            [972] = "BC DC",
            [973] = "BC DL",
            [974] = "BC BK",
            [975] = "BC LA",
            [976] = "BC TĐô",
            [340] = "Mạc Cao Quật",
            [336] = "Phong Lăng Độ"
        };
    }
}
