/// <summary>
/// 状态机的状态接口
/// </summary>
public interface IState
{
    void OnEnter();
    void OnExit();
    void OnUpdate();
}
