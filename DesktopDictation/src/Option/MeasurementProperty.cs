namespace DesktopDictation.Option {

/// <summary>
/// Summary description for MeasurementProperty
/// </summary>
public class MeasurementProperty : OptionMeasurementsProperty {

    /// <summary>
    /// All four measurement classes share the name "measurementFormat", so they read and write one
    /// stored setting.
    /// </summary>
    public MeasurementProperty() : base() {
      Name  = "measurementFormat";
    }

  };

/// <summary>
/// Summary description for MeasurementLength
/// </summary>
public class MeasurementLength : OptionMeasurementsProperty {

    /// <summary>
    /// Same stored name as MeasurementProperty; length has no separate setting.
    /// </summary>
    public MeasurementLength() : base() {
      Name  = "measurementFormat";
    }

  };

/// <summary>
/// Summary description for MeasurementArea
/// </summary>
public class MeasurementArea : OptionMeasurementsProperty {

    /// <summary>
    /// No explicit base() call, but the base constructor still runs and sets the presets.
    /// </summary>
    public MeasurementArea() {
        Name  = "measurementFormat"; 
    }

  };

/// <summary>
/// Summary description for MeasurementVolume
/// </summary>
public class MeasurementVolume : OptionMeasurementsProperty {

    public MeasurementVolume() {
        Name  = "measurementFormat"; 
    }

  };
  
}
