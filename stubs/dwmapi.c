/* Əvəzedici: Windows-un dwmapi.dll-i (Desktop Window Manager) yerinə, Mono altında işləmək üçün.
   Yalnız KyForm-un --kyshot şəkli üçün çağırdığı DwmGetWindowAttribute var: burada pəncərə
   menecerinin çərçivə ölçüləri yoxdur, ona görə Windows kimi xəta qaytarır və KyForm
   pəncərənin öz Bounds-unu götürür. */
int DwmGetWindowAttribute(void *hwnd, int attr, void *value, int size)
{
    (void)hwnd; (void)attr; (void)value; (void)size;
    return (int)0x80004005; /* E_FAIL */
}
