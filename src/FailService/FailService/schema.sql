-- FailService database for MariaDB: mariadb < schema.sql (as root)
CREATE DATABASE IF NOT EXISTS godrejcpms;
CREATE USER IF NOT EXISTS 'failservice'@'localhost' IDENTIFIED BY 'failservice';
GRANT ALL ON godrejcpms.* TO 'failservice'@'localhost';
USE godrejcpms;

CREATE TABLE IF NOT EXISTS EmpanelmentContact (
    EmplContID VARCHAR(50) PRIMARY KEY,
    Name VARCHAR(255),
    Mobile VARCHAR(255),
    Email VARCHAR(255),
    Pan_No VARCHAR(255),
    Service_Tax_No VARCHAR(255),
    TIN_No VARCHAR(255),
    Company_Name VARCHAR(255),
    Enterprise_Membership_ID VARCHAR(255),
    Region VARCHAR(255),
    BrokerID VARCHAR(255),
    SAP_Vendor_Code VARCHAR(255),
    username VARCHAR(255),
    password VARCHAR(255),
    createddate VARCHAR(255),
    Request_Pwd VARCHAR(255),
    Deviceid VARCHAR(255),
    platform VARCHAR(255),
    mailsend VARCHAR(255),
    pwdsend VARCHAR(255),
    ProfilePic VARCHAR(255),
    BrokerAccountID VARCHAR(255),
    BrokerContactID VARCHAR(255),
    Status VARCHAR(255),
    PanCerti VARCHAR(255),
    EmpanelmentID VARCHAR(255),
    Billing_City VARCHAR(255),
    Billing_Zip VARCHAR(255),
    Billing_Street VARCHAR(255),
    Billing_State VARCHAR(255),
    Billing_Country VARCHAR(255),
    Registered_City VARCHAR(255),
    Registered_Zip VARCHAR(255),
    Registered_Street VARCHAR(255),
    Registered_State VARCHAR(255),
    Registered_Country VARCHAR(255),
    Communication_City VARCHAR(255),
    Communication_Zip VARCHAR(255),
    Communication_Street VARCHAR(255),
    Communication_State VARCHAR(255),
    Communication_Country VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS BrokerEnquiry (
    EmplID VARCHAR(255),
    EmplContID VARCHAR(255),
    EnquiryID VARCHAR(255),
    Name VARCHAR(255),
    Mobile VARCHAR(255),
    Email VARCHAR(255),
    Project VARCHAR(255),
    Status VARCHAR(255),
    EnquiryDate VARCHAR(255)
);

DELIMITER //

CREATE OR REPLACE PROCEDURE usp_GetBookingEmplID()
BEGIN
    SELECT EmplContID AS EmplID FROM EmpanelmentContact ORDER BY EmplContID;
END //

CREATE OR REPLACE PROCEDURE usp_EmpanelmentContact(
    IN EmplContID VARCHAR(255),
    IN Name VARCHAR(255),
    IN Mobile VARCHAR(255),
    IN Email VARCHAR(255),
    IN Pan_No VARCHAR(255),
    IN Service_Tax_No VARCHAR(255),
    IN TIN_No VARCHAR(255),
    IN Company_Name VARCHAR(255),
    IN Enterprise_Membership_ID VARCHAR(255),
    IN Region VARCHAR(255),
    IN BrokerID VARCHAR(255),
    IN SAP_Vendor_Code VARCHAR(255),
    IN username VARCHAR(255),
    IN password VARCHAR(255),
    IN createddate VARCHAR(255),
    IN Request_Pwd VARCHAR(255),
    IN Deviceid VARCHAR(255),
    IN platform VARCHAR(255),
    IN mailsend VARCHAR(255),
    IN pwdsend VARCHAR(255),
    IN ProfilePic VARCHAR(255),
    IN BrokerAccountID VARCHAR(255),
    IN BrokerContactID VARCHAR(255),
    IN Status VARCHAR(255),
    IN PanCerti VARCHAR(255),
    IN EmpanelmentID VARCHAR(255),
    IN Billing_City VARCHAR(255),
    IN Billing_Zip VARCHAR(255),
    IN Billing_Street VARCHAR(255),
    IN Billing_State VARCHAR(255),
    IN Billing_Country VARCHAR(255),
    IN Registered_City VARCHAR(255),
    IN Registered_Zip VARCHAR(255),
    IN Registered_Street VARCHAR(255),
    IN Registered_State VARCHAR(255),
    IN Registered_Country VARCHAR(255),
    IN Communication_City VARCHAR(255),
    IN Communication_Zip VARCHAR(255),
    IN Communication_Street VARCHAR(255),
    IN Communication_State VARCHAR(255),
    IN Communication_Country VARCHAR(255),
    IN flag VARCHAR(10)
)
BEGIN
    IF flag = 'A' THEN
        SELECT * FROM EmpanelmentContact c WHERE c.EmplContID = EmplContID;
    END IF;
END //

CREATE OR REPLACE PROCEDURE usp_BrokerEnquiry(
    IN EmplID VARCHAR(255),
    IN EmplContID VARCHAR(255),
    IN EnquiryID VARCHAR(255),
    IN Name VARCHAR(255),
    IN Mobile VARCHAR(255),
    IN Email VARCHAR(255),
    IN Project VARCHAR(255),
    IN Status VARCHAR(255),
    IN EnquiryDate VARCHAR(255),
    IN flag VARCHAR(10)
)
BEGIN
    IF flag = 'A' THEN
        DELETE FROM BrokerEnquiry WHERE BrokerEnquiry.EmplID = EmplID AND BrokerEnquiry.EmplContID = EmplContID;
    ELSEIF flag = 'B' THEN
        INSERT INTO BrokerEnquiry VALUES (EmplID, EmplContID, EnquiryID, Name, Mobile, Email, Project, Status, EnquiryDate);
    END IF;
END //

DELIMITER ;
