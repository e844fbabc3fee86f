/// <summary>
/// Methods for string-argument callbacks that start or stop attacks, play sound effects, start
/// skills and signal attack readiness.
/// </summary>
public interface IAnimationEventReceiver
{
    void StartAttack(string param);
    void StopAttack(string param);
    void StartPlaySFX(string param);
    void StartSkill(string param);
    void CanAttack(string param);
}
