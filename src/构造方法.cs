/// <summary>
/// 构造方法
/// </summary>
public delegate object 构造方法(包 包);
