using System.Security.Cryptography;
using Microsoft.Win32;
using UnityEngine;

/// <summary>
/// 回调函数
/// </summary>
/// <returns>如果 true 继续调用，反之，如果 false 则停止调用下次回调函数</returns>
public delegate bool LoopCall();
