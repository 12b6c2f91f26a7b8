namespace StoryCADLib.Services.Store;
// includes everything needed to check a purchase receipt
// platform represents android or iOS
// payload is the purchase token for android and the base-64 receipt data for iOS
// productID is the identifier for the product purchased
// UserGuid is the guid associated with the user making the purchase
// enroll determines if the receipt is being processed to enroll a user in the product
public record PurchaseProof(string Platform, string Payload, string ProductId, string UserGuid, bool Enroll = false) { }
