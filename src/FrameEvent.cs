/// <summary>
/// 框架事件 (范围-999至-1)
/// </summary>
public enum FrameEvent
{
    /// <summary>
    /// 无
    /// </summary>
    StartNone = -999,
    /*AssetBundle管理 -998至-994*/
    /// <summary>
    /// Streaming加载方式开始 param0:manifestName string, param1:callback Action(string manifestName), param2:callback Action(List[string]     bundleNames)
    /// </summary>
    StartLoadAssetBundleAsyncInStreaming,
    /// <summary>
    /// Persistent加载方式开始 param0:manifestName string, param1:callback Action(string manifestName)， param2:Action(List[string] bundlesName)
    /// </summary>
    StartLoadAssetBundleAsyncInPersistent,
    /// <summary>
    /// 加载AssetBundle结束 param0:manifestName string
    /// </summary>
    EndLoadAssetBundleAsync,
    /// <summary>
    /// 清理AssetBundle缓存
    /// </summary>
    ClearAssetBundleChche,
    /// <summary>
    /// 注册常驻AssetBundle
    /// </summary>
    RegistResidentAssetBundle,
    /*预加载管理 -993至-990*/
    /// <summary>
    /// 添加预加载资源 param0:bundlePaths Dictionary,  resPaths List
    /// </summary>
    AddPreLoadRes,
    /// <summary>
    /// 开始加载 param0 : pathType AssetPreloadManager.AssetPreloadPathType, param1 : tryMd5 bool
    /// </summary>
    PreLoadStart,
    /// <summary>
    /// 加载进度设置 param0:percent float, param1:stepDesc int
    /// </summary>
    PreLoadUpdatePercent,
    /// <summary>
    /// 加载完成 无参
    /// </summary>
    PreloadEnd,
}
