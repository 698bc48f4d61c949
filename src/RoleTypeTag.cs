/// <summary>
/// 游戏角色类型
/// </summary>
public class RoleTypeTag
{
    /// <summary>
    /// 圆角色
    /// </summary>
    public static string roundRole = "RoundRole";
    /// <summary>
    /// 方角色
    /// </summary>
    public static string squareRole = "SquareRole";

    /// <summary>
    /// 圆核心
    /// </summary>
    public static string roundCore = "RoundCore";
    /// <summary>
    /// 方核心
    /// </summary>
    public static string squareCore = "SquareCore";
}
