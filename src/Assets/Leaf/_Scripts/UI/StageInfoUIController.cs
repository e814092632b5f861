namespace Leaf.UI
{
    /// <summary>
    /// 關卡資訊: 顯示關卡名稱, 同 StageAndBagUIController
    /// </summary>
    public class StageInfoUIController : StageAndBagUIController
    {
    }
}
