/// <summary>
/// Classifies a cash movement as outgoing, reward, incoming or salary.
/// </summary>
public enum CashMovementType
{
    outgoing,
    reward,
    incoming,
    salary
}
