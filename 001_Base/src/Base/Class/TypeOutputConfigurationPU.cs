namespace Base
{
    /// <summary>
    /// конфигурация выходов ПУ (байт [10] блока WithSetting) - количество добавленных пользователем ключей
    /// </summary>
    public enum TypeOutputConfigurationPU
    {
        m_AddUserReleg = 32, // максимальное количество добавленных выходов
    }
}
