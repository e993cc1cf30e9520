using UnityEngine;

/// <summary>
/// 360派生支付组件（SdkChoice的检视面板引用，代码中未调用其成员）
/// </summary>
public class Paisheng360 : MonoBehaviour
{
}
