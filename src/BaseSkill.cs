/// <summary>
/// 技能接口
/// </summary>
public interface BaseSkill {
    void onMouseDown();
    void onMouseUp();
    void reset();
}
