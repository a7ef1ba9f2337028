CREATE TABLE IF NOT EXISTS Sessions (
    SessionId varchar(120) PRIMARY KEY,
    Expires timestamp NOT NULL,
    LockDate timestamp NOT NULL,
    LockId integer NOT NULL,
    Timeout integer NOT NULL,
    Locked integer NOT NULL,
    Flags integer NOT NULL,
    Items text NOT NULL
);
