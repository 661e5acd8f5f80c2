using UnityEngine;

/// <summary>
/// Plain data holder; until assigned, the strings are null and SDK is 0.
/// </summary>
public class DeviceInfo
{
        // El nombre clave que se utiliza internamente para esta distribución.
        // Por ejemplo, los dispositivos HTC Nexus One se identifican como "passion".
        public string CODENAME;

        // Identificador interno de la compilación incremental.
    //  Normalmente, no es útil para mostrar a los usuarios.
        public string INCREMENTAL;

        // La versión actual de sistema visible de usuario.
        public string RELEASE;

        // La versión del SDK del sistema operativo en ejecución.
        public int SDK;
}
