/// <summary>
/// The kind of vehicle; ControlMobileUI drives gearbox, range and drive type only for a Car.
/// </summary>
public enum TypeCar {
	Car
}
